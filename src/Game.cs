using System.Collections;
using Firebase.Analytics;
using UnityEngine;

/// <summary>
/// The start of the main scene and the static facade the other classes reach the game through.
/// Awake finds the scene's parts; Start initialises them in the order they need and shows the
/// start screen. A run: Play counts down, StartRun starts the rider, PreEndRun ends it.
/// </summary>
public class Game : MonoBehaviour
{
	public static Game Instance { get; private set; }

	public bool trailerMode;

	// The lives a run starts with: the two hearts the start screen shows.
	public const int StartLifes = 2;

	public static UIManager UI { get; private set; }
	public static Controller Player { get; private set; }
	// Named like UnityEngine.Camera, so inside Game the name means this property.
	public static CameraMovement Camera { get; private set; }
	public static Database DB { get; private set; }
	public static SoundManager Sound { get; private set; }
	public static SaveData SaveData { get; private set; }
	public static ParticleManager ParticleManager { get; private set; }
	public static EnvironmentManager Environment { get; private set; }
	public static RocketManager RocketManager { get; private set; }
	public static GiftAnimation GiftAnimation { get; private set; }
	public static ScreenShotTaker screenShotTaker { get; private set; }

	public static int score { get; private set; }
	public static float runTimer { get; private set; }
	public static bool newBest { get; private set; }
	public static bool isPlaying { get; private set; }
	public static bool isPaused { get; private set; }

	// The balance; every change is announced, so the coin counter follows the daily reward too.
	public static int coins
	{
		get { return SaveData.coins; }
		set
		{
			SaveData.coins = value;
			EventManager.onCoinAmountDidChange.RaiseEvent(value);
		}
	}

	public static int modeHighScore
	{
		get { return SaveData.bestScore; }
	}

	WeeklyReward weeklyReward;

	void Awake()
	{
		Instance = this;
		score = 0;
		runTimer = 0f;
		newBest = false;
		isPlaying = false;
		isPaused = false;
		Time.timeScale = 1f;
		EventManager.Init();
		UI = FindObjectOfType<UIManager>();
		Player = FindObjectOfType<Controller>();
		Camera = FindObjectOfType<CameraMovement>();
		DB = FindObjectOfType<Database>();
		Sound = FindObjectOfType<SoundManager>();
		ParticleManager = FindObjectOfType<ParticleManager>();
		Environment = FindObjectOfType<EnvironmentManager>();
		RocketManager = FindObjectOfType<RocketManager>();
		GiftAnimation = FindObjectOfType<GiftAnimation>();
		screenShotTaker = FindObjectOfType<ScreenShotTaker>();
		// Found now, while still active; its Init hides it.
		weeklyReward = FindObjectOfType<WeeklyReward>();
	}

	void Start()
	{
		DB.Init();
		LoadGame();
		Camera.Init();
		UI.Init();
		Environment.Init();
		RocketManager.Init();
		// Controller: Init first, then SetCharacter, then reset.
		Player.Init();
		Player.SetCharacter(GetCurentCharachter());
		Player.reset();
		Sound.MuteEffects(SaveData.muteEffects);
		Sound.MuteMusic(SaveData.muteSound);
		UI.ShowStartScreen();
		EventManager.onCoinAmountDidChange.RaiseEvent(coins);
		weeklyReward.Init();
		ShowDailyReward();
	}

	void Update()
	{
		if (isPlaying)
		{
			runTimer += Time.deltaTime;
		}
	}

	static void LoadGame()
	{
		string json = PlayerPrefs.GetString("save", "");
		SaveData = json == "" ? new SaveData() : JsonUtility.FromJson<SaveData>(json);
		SaveData.characters = DB.LoadCharacters(SaveData.characters);
	}

	public static void SaveGame()
	{
		SaveData.characters = DB.SaveCharacters(SaveData.characters);
		PlayerPrefs.SetString("save", JsonUtility.ToJson(SaveData));
		PlayerPrefs.Save();
	}

	/// <summary>
	/// On the first launch of a day the reward strip shows. The streak grows on consecutive days,
	/// wraps after day 7 and starts again at day 1 after a missed day.
	/// </summary>
	void ShowDailyReward()
	{
		System.DateTime now = System.DateTime.Now;
		string today = now.ToString("yyyy-MM-dd");
		if (SaveData.lastLoginDay == today)
			return;
		bool consecutive = SaveData.lastLoginDay == now.AddDays(-1).ToString("yyyy-MM-dd");
		SaveData.loginStreak = consecutive ? SaveData.loginStreak % 7 + 1 : 1;
		SaveData.lastLoginDay = today;
		SaveGame();
		weeklyReward.Show(SaveData.loginStreak, true, now.Date.AddDays(1) - now);
	}

	public static Character GetCurentCharachter()
	{
		return DB.charachters[SaveData.selectedCharacter];
	}

	/// <summary>
	/// The start screen's play button: the count of 3, 2, 1, then the run.
	/// </summary>
	public static void Play()
	{
		UI.startScreen.Hide();
		UI.StartCount(StartRun);
	}

	static void StartRun()
	{
		score = 0;
		runTimer = 0f;
		newBest = false;
		Player.SetLifeCount(StartLifes);
		Player.StartRun();
		Environment.StartRun();
		isPlaying = true;
		EventManager.onScoreDidChange.RaiseEvent(score);
		EventManager.onRunDidStart.RaiseEvent();
	}

	/// <summary>
	/// Retry: once the screen is covered, the rider and the world go back to their start and the
	/// start screen shows again.
	/// </summary>
	public static void Retry()
	{
		UI.LoadUnderTheHood(() =>
		{
			Player.ResetPos();
			Player.reset();
			Environment.reset();
			RocketManager.reset();
			UI.ShowStartScreen();
			UI.EndLoadUnderTheHood();
		});
	}

	public static void Pause()
	{
		isPaused = true;
		Time.timeScale = 0f;
	}

	public static void Resume()
	{
		isPaused = false;
		Time.timeScale = 1f;
	}

	/// <summary>
	/// One point and one coin; both are updated before either event is raised, because the score
	/// listener reads Game.score.
	/// </summary>
	public static void PickUpCoin(Coin coin)
	{
		score++;
		coins++;
		EventManager.onScoreDidChange.RaiseEvent(score);
	}

	/// <summary>
	/// Ends the run once (later calls in the same run are ignored): settles the best score, saves,
	/// and with gameOver takes the game over snapshot and then shows the game over screen.
	/// </summary>
	public static void PreEndRun(bool gameOver)
	{
		if (!isPlaying)
			return;
		isPlaying = false;
		newBest = score > SaveData.bestScore;
		if (newBest)
		{
			SaveData.bestScore = score;
			EventManager.onNewBestScored.RaiseEvent(score);
		}
		SaveGame();
		// What the game over share sends with the snapshot.
		UI.shareMessage = "I scored " + score + "!";
		if (gameOver)
		{
			Instance.StartCoroutine(Instance.GameOver(1f));
		}
	}

	IEnumerator GameOver(float delay)
	{
		// The snapshot is taken once the frame of the death is drawn.
		yield return new WaitForEndOfFrame();
		UI.SaveGameOverSnapshot(screenShotTaker.CreateSnapShot());
		yield return new WaitForSeconds(delay);
		UI.OnGameOver();
	}

	public static void SelectCharacter(Character c)
	{
		if (!c.Unlocked)
			return;
		SaveData.selectedCharacter = c.index;
		Player.SetCharacter(c);
		SaveGame();
	}

	public static void UnlockCharacter(Character c)
	{
		c.unlocked = true;
		SaveGame();
	}

	/// <summary>
	/// Analytics event named category_action with the label as parameter name.
	/// </summary>
	public static void LogEvent(string category, string action, string label, int value)
	{
		FirebaseAnalytics.LogEvent(category + "_" + action, label, value);
	}
}
