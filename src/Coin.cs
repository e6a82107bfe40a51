/*
 * A pooled pickup (coin, super power or heart) that animates toward a UI spot when the player
 * comes near. Init runs once, and reset returns the object to an inactive, unparented state.
 * Animate is called every frame with the player's position. Within range, it starts the pickup,
 * and when the animation ends it hides the object and calls OnPickUp.
 */
using UnityEngine;

public class Coin : EnvironmentObject {

	public enum Type{Coin, SuperPower, Heart}

    public AnimationCurve pickupCurve ;

	public float				animationSpeed = 1f;
	public float				magnetForce = 10f;

	protected float				_curveValue = 0f;

	public Rigidbody 			body;

	private bool				inited;
	public bool					isRigid;

	private Vector3 			pickedSpot;

	public bool 				isPickedUp{ get; set; }

	public const float 			HEIGHT=1f;

	public Type					type = Type.Coin;

	//--------------------------------------------------
	// INIT
	//--------------------------------------------------

	public override void Init(){
		// The guard keeps base.Init from running twice, since reset also calls Init. The object
		// stays inactive until something sets isActive.
		if(!inited){
		    inited=true;
			base.Init();
		    isActive=false;
			body = GetComponent<Rigidbody>();
		}
	}

	public void SetInnactiveForTime(float t){
		isActive = false;
		// Invoke calls SetActive by name after t seconds, so renaming SetActive would silently
		// break this.
		Invoke("SetActive", t);
	}
	private void SetActive(){ isActive = true; }
    
    public void reset(){
		if(!inited){ Init(); }
        isActive=false;
		isPickedUp = false;
		isVisible = false;
		_curveValue = 0f;
        cachedTransform.SetParent(null);
    }

	//--------------------------------------------------
	// ON PICK UP
	//--------------------------------------------------

	public virtual void OnPickUp(){
		    if(this.type == Type.Coin){
				// Only plain coins are counted here; super powers and hearts do nothing in this
				// base version.
				Game.PickUpCoin(this);
            }
	}

	public virtual void Animate(Vector3 playerPos){
		if(!isActive){ return; }
		Vector3 coinPos = cachedTransform.position;
		// Only the horizontal XZ distance counts, so height differences are ignored.
		float sqrDist = Vector2.SqrMagnitude(new Vector2(playerPos.x, playerPos.z) - new Vector2(coinPos.x, coinPos.z));		
	    if(isPickedUp){
            // With animationSpeed 1, _curveValue reaches 1 after about one second of frames.
            // Vector3.Lerp clamps t, so any overshoot lands exactly on the target.
            _curveValue += Time.deltaTime*animationSpeed; 
			// coins
			if(type == Type.Coin){
				cachedTransform.localPosition = Vector3.Lerp(pickedSpot, Game.Environment.coinSpot, _curveValue);
				cachedTransform.Rotate(new Vector3(0f, 0f, Time.deltaTime*700f));
				cachedTransform.localScale = Vector3.Lerp(Vector3.one, new Vector3(2f, 2f, 2f), _curveValue);
			}
			// superpowers	
			else if(type == Type.SuperPower){
				cachedTransform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, _curveValue);
			}
			// heart
			else if(type == Type.Heart){
				cachedTransform.localPosition = Vector3.Lerp(pickedSpot, Game.Environment.heartSpot, _curveValue);
				cachedTransform.Rotate(new Vector3(0f, 0f, Time.deltaTime*700f));
			}
			// finish animate
			if(_curveValue >= 1f){
				isActive = false;
				OnPickUp();
				isVisible = false;
				// The object is parked at the shared hidden position rather than destroyed, so
				// reset can reuse it.
				cachedTransform.position = EnvironmentManager.hiddenPos;
				cachedTransform.localScale = Vector3.one;
				if(type == Type.Coin || type == Type.Heart){
					cachedTransform.SetParent(null);
					Game.UI.ScaleUpCoinText();
				}
            }
        }else{
			// A squared distance under 3 means a horizontal distance under about 1.73 units.
			if(sqrDist < 3f){
				isPickedUp = true;
				if(type == Type.Coin){
					Game.Sound.Play(Game.Sound.coin, .5f);
				}else if(type == Type.Heart){
					Game.Sound.Play(Game.Sound.heartSound, 1f);
				}
				// A kinematic body keeps physics from fighting the scripted motion.
				if(isRigid){ body.isKinematic = true; }
				if(type == Type.Coin || type == Type.Heart){
					cachedTransform.SetParent(Camera.main.transform);
				}
				// SetParent keeps the world position, so this localPosition is in camera space for
				// coins and hearts, which is the lerp's start point.
				pickedSpot = cachedTransform.localPosition;
			}
			if(sqrDist < 15f){
				playerPos.y = 3f;
			}
        }

        
	}
}
