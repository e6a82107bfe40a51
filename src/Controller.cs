/*
 * Drives the player on a hoverboard: Init caches components and the camera, SetCharacter swaps in
 * a character model, and reset followed by StartRun begins a ride. Each frame Update animates a
 * bounce and eases speed. It then reads steering from one-touch taps, screen halves or the
 * horizontal axis, moves forward, drags the camera along and tests for obstacle overlap. A hit
 * costs a life and starts a flicker period, or ends the run through Pancake; ForceKill instead
 * explodes the player into gore parts.
 */
using System.Collections;
using System;
using UnityEngine;
public class Controller : MonoBehaviour
{
	protected Transform _cachedTransform;
	protected Rigidbody _camBody;
    protected Vector3 vel;
	protected Collider _collider;
	protected Rigidbody _body;
	protected Transform _camTransform;
	protected GorePart[] _goreParts;
	protected Transform _gore;
	public Rigidbody _board;
	public Material regularMat, transparentMat;
	public Rigidbody meshesRoot;
	RigidbodyPosition _boardPos;
	float currentJoystickDelta = 0f;
	int isRidingHash;
	int isJumpingHash;
	Animator anim;
	public bool safe;
	public LayerMask hitMask;
	bool isSafe;
	public bool readyToBecomeMortal;
	float currentSpeed = 0f;
	MeshRenderer _rend, _boardRend;
	public TrailRenderer trail;
	BoxCollider boxCollider;
	public bool isRiding
	{ get; set; }
	public bool isSteering { get; private set; }
	public bool dead { get; private set; }
	public Transform cachedTransform
	{
		get
		{
			return _cachedTransform;
		}	
	}
	public bool isInsideObstacle { get; private set; }
	public bool speedUp { get; set; }
	public bool isFlickering { get; private set; }
	public float radius = 250f;
	public float speed = 20f;
	public float camspeed = 5f;
	public float maxTilt = 25f;
	public float steerSpeed = 5f;
    public float steerAngle = 45f;
	protected float _moveDamping = 1f;
	public float cameraSpeed = 25f;
	/// <summary>
	/// Fixed buffers for the non-allocating physics queries; overlaps beyond five results are not
	/// seen by Update.
	/// </summary>
	Collider[] colliderCache = new Collider[5];
	RaycastHit[] raycastCache = new RaycastHit[5];
	public float targetHeight = 2f;
	/// <summary>
	/// Multiplies the distance travelled each frame; Update eases it back toward 1 whenever the
	/// player is not immortal.
	/// </summary>
	float speedDamp = 1f;
	float trailTime = 0f;
	public float jumpRate = 10f;
	/// <summary>
	/// Seconds of shake remaining; ShakeCam and ShakingCam set it to 0.3, and MoveCam and
	/// ShakingCam count it down.
	/// </summary>
	float shakeTimer = 0.5f;
	/// <summary>
	/// Target yaw for one-touch steering; Init sets it to steerAngle and each tap negates it, so
	/// the player swings between plus and minus that angle.
	/// </summary>
	float angle = 45f;
	/// <summary>
	/// Last steering sign (-1 or 1) seen by Update, compared each frame to tell sustained turning
	/// from a reversal.
	/// </summary>
	int dir = -1;
	/// <summary>
	/// Seconds of steering held in one direction, used to pace bomb drops; reversing or releasing
	/// drains it ten times faster than it grows.
	/// </summary>
	float circleAroundTimer = 0;
	float prevAxis = 0f;
	/// <summary>
	/// How many of the three bombs in a circling sequence have dropped, cycling 0, 1, 2 and back to
	/// 0.
	/// </summary>
	int bombsDropped = 0;
	bool pauseSteering = false;
	public GameObject armedMesh, defaultMesh;
	public Transform _meshTransform;
	RigidbodyPosition meshRootPos;
	public Character character 
	{
		get;
		private set;
	}

	/// <summary>
	/// Remaining hits; OnObstacleHit decrements it and ends the run once it falls below 1.
	/// </summary>
	public int lifes = 0;

	/// <summary>
	/// Requires a child named gore whose children each carry a Rigidbody, plus a main camera; the
	/// gore parts capture their starting transforms here so reset can put them back later.
	/// </summary>
	virtual public void Init()
	{
		boxCollider     = GetComponent<BoxCollider>();
		_body           = GetComponent<Rigidbody>();
		_collider       = GetComponent<Collider>();
		_cachedTransform= transform;
		_camTransform   = Camera.main.transform;
		_gore           = transform.Find("gore");
		_goreParts      = new GorePart[_gore.childCount];
		for (int i = 0; i < _goreParts.Length; i++)
		{
			_goreParts[i] = new GorePart(_gore.GetChild(i).GetComponent<Rigidbody>());
		}

		FocusCamOnPlayer();
		_gore.gameObject.SetActive(true);
		_camBody = _camTransform.GetComponent<Rigidbody>();
		cachedTransform.eulerAngles = new Vector3(0f, 45f, 0f);
		anim = GetComponent<Animator>();
		isRidingHash = Animator.StringToHash("isRiding");
		isJumpingHash = Animator.StringToHash("isJumping");
		angle = steerAngle;
	}
	/// <summary>
	/// Shows one of the two meshes and points _meshTransform at it, so the tilt, bounce scaling and
	/// hiding in Update and reset follow whichever mesh is visible.
	/// </summary>
	public void SetArmed(bool armed)
	{
		armedMesh.SetActive(armed);
		defaultMesh.SetActive(!armed);
		_meshTransform = armed ? armedMesh.transform : defaultMesh.transform;
	}
	bool forceImmortality = false;
	public void SetForceImmortality(bool immortal)
	{
		forceImmortality = immortal;
	}
	/// <summary>
	/// Before switching, the outgoing character's board and mesh root are made kinematic, returned
	/// to their saved poses and hidden, so the instance can be reused when picked again. The new
	/// model needs children named board, defaultMesh and armedMesh, the last with a gun child whose
	/// local pose the shared gun copies after being reparented.
	/// </summary>
	public void SetCharacter(Character character)
	{
		if (current)
		{
			meshesRoot.isKinematic = true;
			_board.isKinematic = true;
			_boardPos.Restore();
			meshRootPos.Restore();
			current.gameObject.SetActive(false);
		}

		this.character = character;

		current = character.prefab;
		current.SetActive(true);
		current.transform.SetParent(transform);
		current.transform.localPosition = Vector3.zero;
		current.transform.localEulerAngles = Vector3.zero;
		_board          = current.transform.Find("board").GetComponent<Rigidbody>();
		_boardPos       = new RigidbodyPosition(_board);
		_boardRend      = _board.GetComponent<MeshRenderer>();
		_boardRend.enabled = true;
		_meshTransform  = current.transform.Find("defaultMesh");
		armedMesh       = current.transform.Find("armedMesh").gameObject;
		defaultMesh     = _meshTransform.gameObject;
		meshesRoot      = _meshTransform.GetComponent<Rigidbody>();
		trail           = current.GetComponentInChildren<TrailRenderer>();
		meshRootPos     = new RigidbodyPosition(meshesRoot);
		meshesRoot.isKinematic = true;
		Game.Environment.gun.transform.SetParent(armedMesh.transform);
		Transform t     = armedMesh.transform.Find("gun");
		Game.Environment.gun.transform.localEulerAngles = t.localEulerAngles;
		Game.Environment.gun.transform.localPosition = t.localPosition;
		SetArmed(false);
		// In trailer mode with a power-up active, the character starts armed instead of with the
		// default mesh.
		if(Game.Instance.trailerMode && Game.Environment.isPowerUpEnabled)
		{
			SetArmed(true);   
		}

	}
	IEnumerator DelayStart()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(15, 20));
	}
	/// <summary>
	/// Sets the riding animation and starts moving; steering is unpaused 0.3 seconds later through
	/// an Invoke by method name, so renaming UnpauseSteering would silently stop that call.
	/// </summary>
	public void StartRun()
	{
		anim.SetBool(isRidingHash, true);
		StartRide();
	}
	/// <summary>
	/// Turning immortality off also clears readyToBecomeMortal.
	/// </summary>
	public void SetImmortal(bool immortal)
	{
		this.immortal = immortal;
		if (!immortal)
		{
			readyToBecomeMortal = false;
			immortal = false;
		}
	}
	void StartRide()
	{
		isRiding = true;
		Invoke("UnpauseSteering", 0.3f);
	}

	void UnpauseSteering()
	{
		pauseSteering = false;
	}

	/// <summary>
	/// Casts a sphere of radius 5 straight down from three units ahead of the player, up to 20
	/// units, and returns true only when nothing on layer 13, the layer Update treats as obstacles,
	/// is hit.
	/// </summary>
	public bool IsSafeToLand()
	{
		return Physics.SphereCastNonAlloc(new Ray(cachedTransform.position + cachedTransform.forward * 3f, Vector3.down), 5f, raycastCache, 20f, 1 << 13) == 0;
	}
	/// <summary>
	/// Places the camera at the player's ground position minus camOffset; e.g. a player at (10, 2,
	/// 5) with offset (0, -20, 10) gives a camera at (10, 20, -5).
	/// </summary>
	public void FocusCamOnPlayer()
	{
		var p = _cachedTransform.position;
		_camTransform.position = new Vector3(p.x, 0f, p.z) - camOffset;

	}
	/// <summary>
	/// Puts the player back on the world's vertical axis at its current height, facing 45 or -45
	/// degrees with equal chance.
	/// </summary>
	public void ResetPos()
	{
		cachedTransform.eulerAngles = UnityEngine.Random.value < 0.5f ? new Vector3(0f, 45f, 0f) : new Vector3(0f, -45f, 0f);
		cachedTransform.position = new Vector3(0f, transform.position.y, 0f);
	} 
	/// <summary>
	/// Returns run state to its starting values: speed 29, kinematic board and mesh at their saved
	/// poses, gore hidden, collider on, unarmed, camera snapped back and both touch flags cleared.
	/// It leaves isRiding untouched, so StartRun is the call that begins the next ride.
	/// </summary>
	public void reset()
	{
		speed = 29f;
		circleAroundTimer = 0f;
		StopAllCoroutines();
		meshesRoot.isKinematic = true;
		meshRootPos.RestoreParent();
		_meshTransform.localScale = Vector3.one;
		meshRootPos.Restore();
		immortal = false;
		ClearTrails();
		pauseSteering = true;
		currentSpeed = speed;
		// Gore is parked ten units below the player until Exploding moves it back to the player's
		// origin.
		_gore.localPosition = new Vector3(0f, -10f, 0f);
		for (int i = 0; i < _goreParts.Length; i++)
		{
			_goreParts[i].Reset();
		}
		_collider.enabled = true;
		dead = false;
		SetArmed(false);
		FocusCamOnPlayer();
		_gore.gameObject.SetActive(false);
		var p = _cachedTransform.position;
		_camTransform.position = new Vector3(p.x, 0f, p.z) - camOffset;
		_board.isKinematic = true;
		_boardPos.Restore();
		anim.SetBool(isRidingHash, false);
		// The on-screen joystick is preset to a diagonal delta of (0.7, 0.7).
		Game.UI.joystick.SetDelta(new Vector2(0.7f, 0.7f));
		SetImmortal(false);
		currentSpeed = speed;
		Game.Camera.SetDefSizeImmediatly();
		_meshTransform.gameObject.SetActive(true);
		anim.SetBool(isJumpingHash, true);
		camIsShaking = false;
		tr = false;
		tl = false;
	}
	void SetReadyToFlip() 
	{
	}
	public void SetKinematic(bool kinematic)
	{
		_body.isKinematic = kinematic;
	}
	/// <summary>
	/// Scaling by mass makes the force behave like an acceleration, independent of how heavy the
	/// body is.
	/// </summary>
	void AddForce(Vector3 dir, float force)
	{
		_body.AddForce(dir * force * _body.mass);
	}
	/// <summary>
	/// Ignored while immortal; otherwise defers to ForceKill, which has its own teleport and
	/// forced-immortality guards.
	/// </summary>
	public void Kill()
	{
		if (immortal)
		{
			return;
		}
        ForceKill();
    }

	public void SetTrailWidth(float w)
	{
	}
	public void ClearTrails()
	{
		trail.Clear();
	}
	void ShakeCam()
	{
		shakeTimer = 0.3f;
		camIsShaking = true;
	}
	/// <summary>
	/// Hides or shows only the board renderer and trail; the character mesh is not affected.
	/// </summary>
	public void SetTransparent(bool transparent)
	{
		_boardRend.enabled = !transparent;
		trail.enabled = !transparent;
	}

	public void ShakeCamera()
	{
		StartCoroutine(ShakingCam());
	}
	/// <summary>
	/// Crash ending used when lives run out. It starts the coroutine shake because Update returns
	/// early once dead and MoveCam stops running. It then frees the mesh root and board as physics
	/// bodies with a spin and a push before telling Game the run is ending.
	/// </summary>
	public void Pancake()
	{
		StartCoroutine(ShakingCam());
		isRiding = false;
		dead = true;
		anim.SetBool(isJumpingHash, false);
		meshesRoot.isKinematic = false;
		meshesRoot.AddRelativeTorque(new Vector3(0f, 0f, -55000f));
		meshesRoot.AddRelativeForce(new Vector3(-100f, 100f, 0f));
		_board.isKinematic = false;
		_board.AddForce(cachedTransform.forward * 100f);
		Game.PreEndRun(true);

	}
	/// <summary>
	/// Keeps the life count and the UI life bar in step.
	/// </summary>
	public void SetLifeCount(int count)
	{
		lifes = count;
		Game.UI.lifebar.SetLifes(count);
	}
	/// <summary>
	/// The loop runs count + 1 times, so count 6 at rate 0.3 toggles seven times over about 2.1
	/// seconds, plus a final 0.3-second wait, before isFlickering clears; Update skips obstacle
	/// checks for that whole span. If a power-up becomes active mid-flicker, the loop stops with
	/// the default mesh hidden and the board and trail shown.
	/// </summary>
	IEnumerator flickering(int count, float rate)
	{
		isFlickering = true;
		while (count >= 0)
		{
			count--;
			bool visible = !defaultMesh.activeSelf;
			defaultMesh.SetActive(visible);
			_boardRend.enabled = visible;
			trail.GetComponent<Renderer>().enabled = visible;
			if(Game.Environment.isPowerUpEnabled)
			{
				defaultMesh.SetActive(false);
				_boardRend.enabled = true;
				trail.GetComponent<Renderer>().enabled = true;
				break;
			}
			yield return new WaitForSeconds(rate);
		}
		if (!Game.Environment.isPowerUpEnabled)
		{
			defaultMesh.SetActive(true);
		}
		_boardRend.enabled = true;
		trail.GetComponent<Renderer>().enabled = true;
		yield return new WaitForSeconds(rate);
		isFlickering = false;
	}
	/// <summary>
	/// Forced immortality skips all effects. Otherwise a life is lost: with 3 lives the count drops
	/// to 2 and a flicker starts, with the heart flicker given the pre-hit count 3; with 1 life the
	/// count reaches 0 and Pancake ends the run.
	/// </summary>
	public void OnObstacleHit()
	{
		if (forceImmortality) return;

		int count = 6;
		float rate = 0.3f;

		Game.Sound.Play(Game.Sound.hoverboardCrash);
		lifes--;
		Game.ParticleManager.blueSpark.Play(cachedTransform.position);
		ShakeCam();
		if (lifes >= 1)
		{
			StartCoroutine(flickering(count, rate));
			Game.UI.lifebar.StartFlickeringHeart(lifes + 1, count, rate);
		}
		else
		{
			Game.UI.lifebar.SetLifes(0);
			Pancake();
		}
	}
	void DropBoard()
	{
		_board.isKinematic = false;
		_board.AddForce(ColliderUtility.RandomVector3(500f, 1000f));
		_board.AddTorque(ColliderUtility.RandomVector3(100f, 300f));
	}
	/// <summary>
	/// Bypasses immortal but not forced immortality, and does nothing while the procedural ground
	/// is teleporting.
	/// </summary>
	public void ForceKill()
	{
		if (Game.Environment.proceduralGround.teleporting || forceImmortality)
		{
			return;
		}
		StartCoroutine(Exploding());
	}
	/// <summary>
	/// Notifies Game first. After 0.1 seconds it swaps the visible player for ripped gore parts,
	/// disables the collider so no further overlaps register, and marks the player dead.
	/// </summary>
	IEnumerator Exploding()
	{
        Game.PreEndRun(true);
        yield return new WaitForSeconds(0.1f);
		DropBoard();
		_gore.localPosition = Vector3.zero;
		_gore.gameObject.SetActive(true);
		for (int i = 0; i < _goreParts.Length; i++)
		{
			_goreParts[i].Rip();
		}
		Game.ParticleManager.gore.Play(_cachedTransform.position);
		_collider.enabled = false;
		dead = true;
		_meshTransform.gameObject.SetActive(false);
		ShakeCam();
		isRiding = false;
	}

	/// <summary>
	/// Converts touches to -1, 0 or 1 by screen half, keeping the last side pressed across frames
	/// in tl and tr. With several touches, only touches that begin or are canceled this frame
	/// change the flags; when both flags are set, the right side wins and 1 is returned.
	/// </summary>
	float GetDuetInput()
	{
		float possibleReturn = 0;
		if (Input.touchCount > 1)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				var t = Input.GetTouch(i);
				if (t.phase == TouchPhase.Began)
				{
					circleAroundTimer = 0f;
					if(t.position.x < UnityEngine.Screen.width / 2)
					{
						tl = true;
						tr = false;
					}else
					{
						tr = true;
						tl = false;
					}
				}
				if (t.phase == TouchPhase.Canceled)
				{
					circleAroundTimer = 0f;
					if (t.position.x < UnityEngine.Screen.width / 2)
					{
						tl = false;
					}
					else
					{
						tr = false;
					}
				}
			}
		}

		else if(Input.touchCount == 1)
		{
			if (Input.GetTouch(0).position.x < UnityEngine.Screen.width / 2)
			{
				tl = true;
			}
			else
			{
				tr = true;
			}
		}

		else
		{
			tr = false;
			tl = false;
		}


		if (tl)
			possibleReturn = -1;
		if (tr)
			possibleReturn = 1;

        // A movement sound plays only when the direction changes to a nonzero value, not on every
        // frame it is held.
        if (prevAxis != possibleReturn && possibleReturn != 0f)
            Game.Sound.Play(Game.Sound.hoverboardMove.Random());
            
        prevAxis = possibleReturn;

        return possibleReturn;
	}

    /// <summary>
    /// Recomputes both side flags from scratch each frame: touches only on the left half give -1,
    /// only on the right half give 1, and both halves or none give 0. A touch exactly at the
    /// screen's centre x counts for neither side.
    /// </summary>
    float GetStandardInput()
    {
        tl = false;
        tr = false;

		float axis = 0f;

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch t = Input.GetTouch(i);

            if (t.position.x < UnityEngine.Screen.width / 2)
                tl = true;

            if (t.position.x > UnityEngine.Screen.width / 2)
                tr = true;
        }

        if (tl)
            axis = -1;
        if (tr)
            axis = 1;

        if ((tl && tr) || (!tl && !tr))
        {
            axis = 0f;
        }

        if (prevAxis != axis && axis != 0f)
            Game.Sound.Play(Game.Sound.hoverboardMove.Random());

        prevAxis = axis;

        return axis;
    }

	void Update()
	{
		if(!dead)
		{
			// The bounce runs even before riding starts: jumpT advances at jumpRate per second and
			// wraps at 1, so with jumpRate 10 the jumpCurve cycle repeats every 0.1 seconds and
			// sets the mesh's vertical scale.
			if (_meshTransform)
			{
				jumpT += Time.deltaTime * jumpRate;
				if (jumpT >= 1f)
				{
					jumpT = 0f;
				}
				_meshTransform.localScale = new Vector3(1f, jumpCurve.Evaluate(jumpT), 1f);
			}
		}
		// Speed eases toward its target before the riding checks, so it keeps settling while
		// paused or dead; with speed 29, a speed-up aims at 46.4.
		currentSpeed = speedUp ? Mathf.Lerp(currentSpeed, speed * 1.6f, Time.deltaTime * 5f)
		: Mathf.Lerp(currentSpeed, speed, Time.deltaTime * 5f);
		if (dead || pauseRide || !isRiding)
		{
			return;
		}
		Vector3 oldPos = _cachedTransform.position;
		float axis = 0f;
        // One-touch mode: each press flips the target yaw between plus and minus steerAngle, and
        // the heading eases toward it.
        if (Game.SaveData.useOneTouchControls)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Game.Sound.Play(Game.Sound.hoverboardMove.Random());
                angle *= -1;
            }
           _cachedTransform.eulerAngles = new Vector3(0f, Mathf.LerpAngle(_cachedTransform.eulerAngles.y, angle, Time.deltaTime * steerSpeed));
        }
        else
        {
            if (Application.isMobilePlatform)
            {
                axis = GetStandardInput();
            }
            else
            {
                axis = Input.GetAxisRaw("Horizontal");
            }

            if (axis != 0f)
            {
                // radius acts as a turn rate in degrees per second, so the default 250 turns the
                // player 250 degrees over one second of full input.
                _cachedTransform.Rotate(new Vector3(0f, axis * Time.deltaTime * radius));
            }

            var euler = _meshTransform.localEulerAngles;
            // Tilts the mesh in proportion to input; e.g. axis 1 maps to maxTilt 25 degrees, -1 to
            // -25, and 0 back to level.
            euler.x = Mathf.LerpAngle(_meshTransform.localEulerAngles.x, HandyUtilities.Helper.Remap(axis, -1f, 1f, -maxTilt, maxTilt), Time.deltaTime * 5f);
            _meshTransform.localEulerAngles = euler;

            // Bomb drops need continuous circling in one direction without a power-up. After 3.2
            // seconds one bomb falls beside the player on the turning side, and after 3.6 and 4
            // seconds two more fall ahead; then the timer and the count restart. Switching
            // direction drains the timer rather than resetting it.
            if (axis != 0f && !Game.Environment.isPowerUpEnabled)
            {
                if (dir != (int)axis)
                {
                    if (circleAroundTimer > 0)
                    {
                        circleAroundTimer -= (Time.deltaTime * 10);
                    }
                }
                else
                {
                    circleAroundTimer += Time.deltaTime;
                }
                dir = (int)axis;
                if (circleAroundTimer > 3.2f && bombsDropped == 0)
                {
                    Game.RocketManager.DropBomb(cachedTransform.position + cachedTransform.right * 3f * axis);
                    bombsDropped++;
                }
                else if (circleAroundTimer > 3.6f && bombsDropped == 1)
                {
                    Game.RocketManager.DropBomb(cachedTransform.position + cachedTransform.forward * 3f);
                    bombsDropped++;
                }
                else if (circleAroundTimer > 4f && bombsDropped == 2)
                {
                    Game.RocketManager.DropBomb(cachedTransform.position + cachedTransform.forward * 3f);
                    bombsDropped = 0;
                    circleAroundTimer = 0;
                }
            }
            else if (circleAroundTimer > 0)
            {
                circleAroundTimer -= (Time.deltaTime * 10);

            }
        }
		// Moves straight ahead by currentSpeed per second scaled by speedDamp; no physics force is
		// involved.
		Vector3 forward = _cachedTransform.TransformDirection(Vector3.forward);
		Vector3 target = cachedTransform.position + forward * (currentSpeed * Time.deltaTime * speedDamp);
		
		cachedTransform.position = target;

		MoveCam();

		if (!immortal)
		{
			speedDamp = Mathf.Lerp(speedDamp, 1f, Time.deltaTime);
		}
		// The sphere uses the box collider's width as its radius around the collider's world-space
		// centre, and only the first five layer-13 colliders are examined. A mortal player takes
		// at most one hit per frame; an immortal one only records that it overlaps.
		if (!isFlickering && !Game.Environment.isPowerUpEnabled)
		{
			int count = Physics.OverlapSphereNonAlloc(cachedTransform.TransformPoint(boxCollider.center), boxCollider.size.x, colliderCache, 1 << 13);
			isInsideObstacle = false;
			bool inside = false;
			for (int i = 0; i < count; i++)
			{
				Collider col = colliderCache[i];
				if (col.gameObject.layer == 13)
				{
					if (!immortal)
					{
						OnObstacleHit();
						break;
					}
					else
					{
						inside = true;
					}
				}
			}
			isInsideObstacle = inside;
		}
		// vel holds the frame's displacement reversed, pointing from the new position back to the
		// old one.
		vel = oldPos - _cachedTransform.position;	
	}

	/// <summary>
	/// Unlike MoveCam, this coroutine adds each random offset onto the previous one, so the camera
	/// wanders for 0.3 seconds and stays where the wandering ended.
	/// </summary>
	IEnumerator ShakingCam()
	{
		Vector3 pos = cachedTransform.position;
		Vector3 camPos = new Vector3(pos.x - camOffset.x, -camOffset.y, pos.z - camOffset.z);
		shakeTimer = 0.3f;
		while (shakeTimer > 0f)
		{
			shakeTimer -= Time.deltaTime;
			camPos += ColliderUtility.RandomVector3(0.1f, 0.6f);
			_camTransform.position = camPos;
			yield return null;
		}
		_camTransform.position = camPos;
	}
	/// <summary>
	/// Rebuilds the follow position every frame, so shake jitter added here never accumulates; once
	/// shakeTimer runs out, the flag clears and the plain follow position is used.
	/// </summary>
	void MoveCam()
	{
		Vector3 pos = cachedTransform.position;
		Vector3 camPos = new Vector3(pos.x - camOffset.x, -camOffset.y, pos.z - camOffset.z);
		if (camIsShaking)
		{
			if (shakeTimer > 0f)
			{
				shakeTimer -= Time.deltaTime;
				camPos += ColliderUtility.RandomVector3(0.1f, 0.6f);
			}
			else
			{
				camIsShaking = false;
				_camTransform.position = camPos;
			}
		}
		_camTransform.position = camPos;
	}
	/// <summary>
	/// Wraps one gore piece: it remembers the body's starting transform and its child particle
	/// systems, so Rip can launch it and Reset can put it back for the next run.
	/// </summary>
	protected class GorePart
	{
		public Rigidbody body;
		public ParticleSystem[] particles;
		HandyUtilities.PositionSaver pos;
		public GorePart(Rigidbody body)
		{
			this.body = body;
			pos = new HandyUtilities.PositionSaver(body.transform);
			particles = body.GetComponentsInChildren<ParticleSystem>();
		}
		public void Rip()
		{
			body.isKinematic = false;
			foreach (var part in particles)
			{
				part.Play();
			}
			body.AddForce(ColliderUtility.RandomVector3(200f, 400f));
			body.AddTorque(ColliderUtility.RandomVector3(200f, 400f));
		}
		public void Reset()
		{
			pos.Restore();
			body.isKinematic = true;
			foreach (var part in particles)
			{
				part.Stop();
				part.gameObject.SetActive(false);
				part.gameObject.SetActive(true);
			}
		}
	}
	/// <summary>
	/// Subtracted from the player's ground position to place the camera; its negated y is the
	/// camera's fixed height.
	/// </summary>
	public Vector3 camOffset;
	/// <summary>
	/// When set, Update stops moving, steering and collision checks, while the bounce and speed
	/// easing keep running.
	/// </summary>
	public bool pauseRide;
	/// <summary>
	/// Read by Kill, the obstacle checks and the speedDamp easing; ForceKill ignores it.
	/// </summary>
	public bool immortal;
	bool camIsShaking;
	/// <summary>
	/// Left and right touch flags, shared by both touch input readers and cleared by reset.
	/// </summary>
	bool tl, tr;
	GameObject current;
	public AnimationCurve jumpCurve;
	float jumpT;
}
