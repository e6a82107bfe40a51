using HandyUtilities;
using UnityEngine;

/// <summary>
/// The world around the rider: its coins and obstacles, the gun, the smoke a bomb leaves and the
/// ground. While a run is on, it animates the coins toward their pickup each frame.
/// </summary>
public class EnvironmentManager : MonoBehaviour
{
	// Where pooled objects wait out of view.
	public static Vector3 hiddenPos = new Vector3(0f, -1000f, 0f);

	public GameObject gun;
	public GameObject smoke;
	public bool isPowerUpEnabled;
	public ProceduralGround proceduralGround;
	// Camera-local points a picked coin or heart flies to: the coin counter and the hearts.
	public Vector3 coinSpot = new Vector3(4f, 8f, 10f);
	public Vector3 heartSpot = new Vector3(-4f, 8f, 10f);

	Coin[] _coins;
	PositionSaver[] _coinPositions;

	public void Init()
	{
		proceduralGround = FindObjectOfType<ProceduralGround>();
		foreach (var obstacle in FindObjectsOfType<Obstacle>())
		{
			obstacle.Init();
		}
		_coins = FindObjectsOfType<Coin>();
		_coinPositions = new PositionSaver[_coins.Length];
		for (int i = 0; i < _coins.Length; i++)
		{
			_coins[i].Init();
			_coinPositions[i] = new PositionSaver(_coins[i].transform);
		}
		smoke.SetActive(false);
	}

	public void StartRun()
	{
		foreach (var coin in _coins)
		{
			coin.isActive = true;
		}
	}

	/// <summary>
	/// Puts every coin back in its place, visible and waiting for the next run, and clears the
	/// smoke.
	/// </summary>
	public void reset()
	{
		for (int i = 0; i < _coins.Length; i++)
		{
			_coins[i].reset();
			_coinPositions[i].Restore();
			_coins[i].isVisible = true;
		}
		smoke.SetActive(false);
	}

	public void PlaceSmoke(Vector3 position, Material smokeMat)
	{
		smoke.transform.position = position;
		smoke.GetComponent<Renderer>().material = smokeMat;
		smoke.SetActive(true);
	}

	void Update()
	{
		if (!Game.isPlaying)
			return;
		Vector3 playerPos = Game.Player.cachedTransform.position;
		foreach (var coin in _coins)
		{
			coin.Animate(playerPos);
		}
	}
}
