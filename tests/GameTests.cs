using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The game through the host, as a player types it, and the rules it
/// rests on. MainScene: walls of layer-13 tiles cross the rider's first heading at 40, 100 and 160
/// units; coins lie along it from 4 units on, a heart at 28.
/// </summary>
public class GameTests
{
	static GameObject Find(string path) { return Commands.Find(path); }

	static bool Near(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-3f; }

	static Vector3 RiderPos { get { return Game.Player.cachedTransform.position; } }

	// MainScene on fresh data; the daily reward shows over the start screen and stays out of the way.
	static string Launch(string platform = "editor")
	{
		Harness.Start("MainScene", platform);
		return Harness.Run("wait 0.5", "screen");
	}

	// Play, the 1.5 s count, then 0.1 s of riding.
	static void StartRun()
	{
		Harness.Run("click Canvas/startScreen/play", "wait 1.6");
		Assert.True(Game.isPlaying);
	}

	static string GameOver()
	{
		Game.Player.ForceKill();
		return Harness.Run("wait 2.5", "screen");
	}

	[Fact]
	public void Splash_ShowsLogoAndSound_ThenLoadsMainScene()
	{
		Harness.Start("Splash");
		string splash = Harness.Run("wait 0.5", "screen");
		Assert.Contains("text Splash/Text: Games", splash);
		Assert.True(Find("Splash/Logo").activeSelf);
		Assert.Contains("Play: splash", splash);
		Assert.Contains("panel Canvas/startScreen", Harness.Run("wait 2", "screen"));
		Assert.Null(Find("Splash"));
	}

	[Fact]
	public void Launch_ShowsStartScreenWithLogoCoinsTwoHeartsAndTableLabels()
	{
		string screen = Launch();
		Assert.Contains("panel Canvas/startScreen", screen);
		Assert.Contains("text Canvas/logo/title: LOGO", screen);
		Assert.Contains("text Canvas/topBar/coin_text: 0", screen);
		Assert.Contains("hearts 2", screen);
		Assert.Contains("text Canvas/startScreen/play/Text: PLAY", screen);
		Assert.Contains("text Canvas/startScreen/gift/Text: FREE GIFT", screen);
	}

	[Fact]
	public void Play_CountsThreeTwoOne_ThenRiderMovesWithScoreAndPauseButton()
	{
		Launch();
		Assert.Contains("text Canvas/counter: \\n3", Harness.Run("click Canvas/startScreen/play", "wait 0.2", "screen"));
		Assert.Contains("text Canvas/counter: \\n2", Harness.Run("wait 0.5", "screen"));
		Assert.Contains("text Canvas/counter: \\n1", Harness.Run("wait 0.5", "screen"));
		Assert.False(Game.isPlaying);
		Assert.Equal(Vector3.zero, new Vector3(RiderPos.x, 0, RiderPos.z));
		string running = Harness.Run("wait 0.6", "screen");
		Assert.True(Game.isPlaying);
		Assert.True(RiderPos.magnitude > 5f);
		Assert.Contains("text Canvas/topBar/score/score_text: 0", running);
		Assert.EndsWith("active True", Harness.Run("find Canvas/topBar/pause_button").Trim());
	}

	// Keys on desktop, screen halves on android, taps with one-touch controls; the heading
	// turns, the rider leaves the diagonal and the camera follows.
	[Theory]
	[InlineData("desktop", false, "hold Horizontal 1 0.3", 1)]
	[InlineData("desktop", false, "hold Horizontal -1 0.3", -1)]
	[InlineData("android", false, "touch 100 960 0.3", -1)]
	[InlineData("android", false, "touch 1000 960 0.3", 1)]
	[InlineData("android", true, "tap", -1)]
	public void Steering_TurnsTheRider_AndCameraFollows(string platform, bool oneTouch, string steer, int turn)
	{
		Launch(platform);
		if (oneTouch)
			Harness.Run("click Canvas/startScreen/settings", "click Canvas/settings/controls", "click Canvas/settings/back", "wait 0.5");
		Assert.Equal(oneTouch, Game.SaveData.useOneTouchControls);
		StartRun();
		Assert.Contains("rotation (0.0, 45.0, 0.0)", Harness.Run("find Player"));
		Assert.DoesNotContain("rotation (0.0, 45.0, 0.0)", Harness.Run(steer, "wait 0.2", "find Player"));
		Assert.Equal(turn, System.Math.Sign(Mathf.DeltaAngle(45f, Game.Player.cachedTransform.eulerAngles.y)));
		Assert.True(Mathf.Abs(RiderPos.x - RiderPos.z) > 1f);
		var cam = Camera.main.transform.position;
		Assert.Equal(RiderPos.x - 10f, cam.x, 2);
		Assert.Equal(RiderPos.z - 10f, cam.z, 2);
		if (!oneTouch)
			Assert.NotEqual(0f, Mathf.DeltaAngle(0f, Game.Player._meshTransform.localEulerAngles.x));
	}

	// Wall 40 costs a life and the heart blinks; wall 100 comes while flickering and is
	// ignored; wall 160 takes the last life, the rider pancakes and game over shows the best.
	[Fact]
	public void Obstacles_CostLives_FlickerIgnoresHits_LastLifePancakes()
	{
		Launch();
		StartRun();
		Assert.Equal(2, Game.Player.lifes);
		string hit = Harness.Run("wait 1.4", "find Canvas/lifebar/heart2", "wait 0.3", "find Canvas/lifebar/heart2");
		Assert.Contains("Play: hoverboardCrash", hit);
		Assert.Equal(1, Game.Player.lifes);
		Assert.True(Game.Player.isFlickering);
		Assert.Contains("active True", hit);
		Assert.Contains("active False", hit);
		Harness.Run("wait 2.2");
		Assert.True(RiderPos.x > 75f);
		Assert.Equal(1, Game.Player.lifes);
		Harness.Run("wait 2.2");
		Assert.Equal(0, Game.Player.lifes);
		Assert.True(Game.Player.dead);
		Assert.False(Game.isPlaying);
		string over = Harness.Run("wait 2.5", "screen");
		Assert.Contains("panel Canvas/gameOver", over);
		Assert.Contains("hearts 0", over);
		Assert.Equal(Game.score, Game.SaveData.bestScore);
		Assert.True(Game.newBest);
		Assert.Contains("text Canvas/topBar/score/best_text: TOP", over);
	}

	// The heart of the life being lost blinks; the last one pancakes and ends the run.
	[Theory]
	[InlineData(2, false)]
	[InlineData(1, true)]
	public void ObstacleHit_TakesALife_LastOneEndsTheRun(int lifes, bool ends)
	{
		Launch();
		StartRun();
		Game.Player.SetLifeCount(lifes);
		Game.Player.OnObstacleHit();
		Assert.Equal(lifes - 1, Game.Player.lifes);
		Assert.Equal(!ends, Game.Player.isFlickering);
		Assert.Equal(ends, Game.Player.dead);
		Assert.Equal(!ends, Game.isPlaying);
	}

	// Circling past 3.2 s drops three bombs; they fall, explode and leave smoke.
	[Fact]
	public void Bombs_CirclingDropsBombsThatExplodeAndSmoke()
	{
		Launch("desktop");
		StartRun();
		Assert.DoesNotContain("bombDrop", Harness.Run("hold Horizontal 1 3"));
		string drops = Harness.Run("hold Horizontal 1 1.2", "find RocketManager/bomb0");
		Assert.Equal(3, drops.Split("Play: bombDrop").Length - 1);
		Assert.True(Find("RocketManager/bomb0").transform.position.y > 5f);
		Assert.Contains("Play: bombExp", Harness.Run("wait 3"));
		Assert.True(Find("Environment/smoke").activeSelf);
		Assert.True(Find("RocketManager/bomb0").transform.position.y < 2f);
	}

	// A bomb kills the rider inside its radius (5) and spares him outside; the run ends with gore.
	[Theory]
	[InlineData(2f, true)]
	[InlineData(8f, false)]
	public void Bomb_KillsInsideItsRadiusOnly(float distance, bool kills)
	{
		Launch();
		StartRun();
		Game.Player.pauseRide = true;
		Game.RocketManager.DropBomb(RiderPos + new Vector3(distance, 0f, 0f));
		string output = Harness.Run("wait 3");
		Assert.Equal(kills, Game.Player.dead);
		Assert.Equal(!kills, Game.isPlaying);
		Assert.Contains(kills ? "Play: missileHitTarget" : "Play: bombExp", output);
		Assert.Equal(kills, Find("Player/gore").activeSelf);
	}

	// Coins fly to the counter (under the camera), then balance and score rise by one each;
	// the heart flies too.
	[Fact]
	public void Coins_FlyToTheCounter_AddCoinAndPoint_HeartFlies()
	{
		Launch();
		StartRun();
		string picked = Harness.Run("wait 0.4");
		Assert.Contains("Play: coin", picked);
		Assert.NotNull(Find("Main Camera/coin1"));
		Assert.Equal(0, Game.score);
		Harness.Run("wait 0.8");
		Assert.NotNull(Find("Main Camera/heart"));
		Assert.True(Game.score >= 1);
		Assert.Equal(Game.score, Game.coins);
		Assert.Contains("text Canvas/topBar/coin_text: " + Game.coins, Harness.Run("screen"));
		Harness.Run("wait 1");
		Assert.Equal(5, Game.score);
		Assert.Equal(-1000f, Find("heart").transform.position.y, 2);
	}

	// Pickup needs the rider within sqrt(3) on the ground plane; height doesn't count.
	[Theory]
	[InlineData(1.2f, true)]
	[InlineData(1.8f, false)]
	public void Coin_PickedUpWithinRangeOnly(float distance, bool picked)
	{
		Launch();
		var coin = Find("Environment/coin10").GetComponent<Coin>();
		coin.isActive = true;
		coin.Animate(coin.transform.position + new Vector3(distance, 5f, 0f));
		Assert.Equal(picked, coin.isPickedUp);
	}

	// Wide scores shrink.
	[Theory]
	[InlineData(999, 1f)]
	[InlineData(1000, 0.7f)]
	[InlineData(9999, 0.7f)]
	[InlineData(10000, 0.5f)]
	public void ScoreText_ShrinksOver999And9999(int score, float scale)
	{
		Launch();
		EventManager.onScoreDidChange.RaiseEvent(score);
		Assert.Equal(score.ToString(), Game.UI.scoreText.text);
		Assert.Equal(scale, Game.UI.scoreText.rectTransform.localScale.x);
	}

	// Game over shows TOP alone for a new best, else TOP and the best.
	[Theory]
	[InlineData(0, "best_text: TOP\n")]
	[InlineData(100, "best_text: TOP 100\n")]
	public void GameOver_ShowsNewBestOrTheBest(int best, string shown)
	{
		Launch();
		Game.SaveData.bestScore = best;
		StartRun();
		Harness.Run("wait 1.2");
		Assert.Contains(shown, GameOver().Replace("\r", ""));
		Assert.Equal(System.Math.Max(best, Game.score), Game.SaveData.bestScore);
	}

	// Pause stops the run; a tap on the overlay counts 3, 2, 1 in real time and resumes.
	[Fact]
	public void Pause_StopsTheRun_OverlayTapCountsDownAndResumes()
	{
		Launch();
		StartRun();
		Harness.Run("click Canvas/topBar/pause_button");
		Assert.True(Game.isPaused);
		Assert.Equal(0f, Time.timeScale);
		var at = RiderPos;
		Harness.Run("wait 1");
		Assert.Equal(at, RiderPos);
		Assert.Contains("text Canvas/pause_text: 3", Harness.Run("click Canvas/background_image", "screen"));
		Assert.Contains("text Canvas/pause_text: 2", Harness.Run("wait 1", "screen"));
		Assert.Contains("text Canvas/pause_text: 1", Harness.Run("wait 1", "screen"));
		Assert.True(Game.isPaused);
		Harness.Run("wait 1.1");
		Assert.False(Game.isPaused);
		Assert.False(Find("Canvas/background_image").activeSelf);
		Harness.Run("wait 0.2");
		Assert.NotEqual(at, RiderPos);
	}

	// Pausing is ignored before a run and after it ended.
	[Fact]
	public void Pause_IgnoredWhenNoRun()
	{
		Launch();
		Assert.Contains("no active object", Harness.Run("click Canvas/topBar/pause_button"));
		Game.UI.OnPausePressed();
		Assert.False(Game.isPaused);
		StartRun();
		Game.Player.ForceKill();
		Game.UI.OnPausePressed();
		Assert.False(Game.isPaused);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Retry_CoversTheScreen_ResetsRiderAndWorld_NewRunStarts()
	{
		Launch();
		StartRun();
		Harness.Run("hold Horizontal 1 4.5");
		Assert.Contains("panel Canvas/gameOver", GameOver());
		Harness.Run("click Canvas/gameOver/retry");
		Assert.True(Find("Canvas/background_image").activeSelf);
		string start = Harness.Run("wait 1", "screen");
		Assert.Contains("panel Canvas/startScreen", start);
		Assert.Contains("hearts 2", start);
		Assert.False(Game.Player.dead);
		Assert.True(Near(new Vector3(0f, 0.5f, 0f), RiderPos));
		Assert.False(Find("Environment/smoke").activeSelf);
		Assert.True(Near(new Vector3(3f, 0.5f, 3f), Find("Environment/coin1").transform.position));
		Assert.True(Near(EnvironmentManager.hiddenPos, Find("RocketManager/bomb0").transform.position));
		StartRun();
		Harness.Run("wait 0.5");
		Assert.True(RiderPos.magnitude > 10f);
	}

	// From the start or the game over screen; each toggle is saved; back returns there.
	[Theory]
	[InlineData(false, "startScreen")]
	[InlineData(true, "gameOver")]
	public void Settings_TogglesAreSaved_BackReturns(bool fromGameOver, string returnTo)
	{
		Launch();
		if (fromGameOver)
		{
			StartRun();
			GameOver();
		}
		Harness.Run("click Canvas/" + returnTo + "/settings", "wait 0.5");
		string toggled = Harness.Run("click Canvas/settings/controls", "click Canvas/settings/music", "click Canvas/settings/effects", "screen");
		Assert.Contains("text Canvas/settings/controls/Text: ONE TOUCH: ON", toggled);
		Assert.Contains("Play: guiButton", toggled);
		Assert.Contains("text Canvas/settings/music/Text: MUSIC: OFF", toggled);
		Assert.Contains("text Canvas/settings/effects/Text: EFFECTS: OFF", toggled);
		Assert.Contains("\"useOneTouchControls\":true,\"muteEffects\":true,\"muteSound\":true", PlayerPrefs.GetString("save"));
		Assert.Contains("panel Canvas/" + returnTo, Harness.Run("click Canvas/settings/back", "wait 0.5", "screen"));
		Assert.False(Find("Canvas/settings").activeSelf);
	}

	// The selector swaps the rider to an unlocked character and saves; a locked one is
	// only shown; back returns to the start screen.
	[Fact]
	public void Selector_SwapsToUnlocked_NotLocked_BackReturns()
	{
		Launch();
		Harness.Run("click Canvas/startScreen/characters", "wait 0.5");
		Assert.Contains("text Canvas/selector/name: Surfer", Harness.Run("click Canvas/selector/next", "screen"));
		Assert.Equal("Surfer", Game.Player.character.name);
		Assert.True(Find("Player/Surfer(Clone)").activeSelf);
		Assert.False(Find("Player/Rider(Clone)").activeSelf);
		Assert.Contains("\"selectedCharacter\":1", PlayerPrefs.GetString("save"));
		Assert.Contains("text Canvas/selector/name: Ninja LOCKED", Harness.Run("click Canvas/selector/next", "screen"));
		Assert.Equal("Surfer", Game.Player.character.name);
		Assert.Equal(1, Game.SaveData.selectedCharacter);
		Assert.Contains("panel Canvas/startScreen", Harness.Run("click Canvas/selector/back", "wait 0.5", "screen"));
	}

	// A swap puts the old character's crashed board back in place before hiding it.
	[Fact]
	public void CharacterSwap_RestoresTheOldCharacter()
	{
		Launch();
		StartRun();
		Game.Player.SetLifeCount(1);
		Game.Player.OnObstacleHit();
		Harness.Run("wait 1");
		var board = Find("Player/Rider(Clone)/board").transform;
		Assert.NotEqual(Vector3.zero, board.localPosition);
		Game.SelectCharacter(Game.DB.charachters[1]);
		Assert.Equal(Vector3.zero, board.localPosition);
		Assert.True(board.GetComponent<Rigidbody>().isKinematic);
		Assert.False(board.parent.gameObject.activeSelf);
	}

	[Fact]
	public void FreeGift_AddsCoinsWithCounterPop()
	{
		Launch();
		Harness.Run("click Canvas/startScreen/gift", "wait 0.3");
		Assert.Contains("panel Canvas/freeGift", Harness.Run("screen"));
		Assert.True(Game.GiftAnimation.isActive);
		Assert.True(Game.UI.coinText.rectTransform.localScale.x > 1.1f);
		Assert.InRange(Game.coins, 1, 19);
		Harness.Run("wait 1");
		Assert.Equal(20, Game.coins);
		Assert.Contains("\"coins\":20", PlayerPrefs.GetString("save"));
		Harness.Run("wait 0.5");
		Assert.Equal(1f, Game.UI.coinText.rectTransform.localScale.x, 2);
	}

	// Share slides the photo frame in; sharing writes share.jpg and calls NativeShare on
	// android and logs the message in the editor, and the frame stays; a tap on the panel slides it out.
	[Theory]
	[InlineData("editor")]
	[InlineData("android")]
	public void Share_SlidesPhotoIn_SharesWithScore_TapSlidesOut(string platform)
	{
		Launch(platform);
		StartRun();
		GameOver();
		Harness.Run("click Canvas/gameOver/share", "wait 0.5");
		Assert.True(Game.UI.photoShown);
		Assert.Equal(0f, Game.UI.sharePanel.anchoredPosition.y, 0);
		string shared = Harness.Run("click Canvas/sharePanel/shareButton", "wait 0.5");
		string jpg = Path.Combine(EngineHost.DataPath, "share.jpg");
		Assert.Equal(platform == "android", File.Exists(jpg));
		Assert.Contains(platform == "android" ? "NativeShare: would share " + jpg : "I scored 0!", shared);
		Assert.True(Game.UI.photoShown);
		Harness.Run("click Canvas/sharePanel", "wait 0.5");
		Assert.False(Game.UI.photoShown);
		Assert.False(Find("Canvas/sharePanel").activeSelf);
	}

	// Escape goes back from a panel to the start screen.
	[Theory]
	[InlineData("settings", "settings")]
	[InlineData("characters", "selector")]
	[InlineData("gift", "freeGift")]
	public void BackKey_ShowsThePreviousPanel(string button, string panel)
	{
		Launch();
		Assert.Contains("panel Canvas/" + panel, Harness.Run("click Canvas/startScreen/" + button, "wait 0.5", "screen"));
		string back = Harness.Run("key Escape", "wait 0.5", "screen");
		Assert.Contains("panel Canvas/startScreen", back);
		Assert.DoesNotContain("panel Canvas/" + panel, back);
	}

	// Coins, best, characters and settings survive a restart on the same data folder.
	[Fact]
	public void Saving_SurvivesARestart()
	{
		Launch();
		Harness.Run("click Canvas/startScreen/gift", "wait 1.5", "click Canvas/freeGift/back", "wait 0.5");
		Harness.Run("click Canvas/startScreen/characters", "wait 0.5", "click Canvas/selector/next", "click Canvas/selector/back", "wait 0.5");
		Harness.Run("click Canvas/startScreen/settings", "click Canvas/settings/music", "click Canvas/settings/back", "wait 0.5");
		Game.UnlockCharacter(Game.DB.charachters[2]);
		StartRun();
		Harness.Run("wait 1.2");
		GameOver();
		int coins = Game.coins, best = Game.SaveData.bestScore;
		Assert.True(best > 0);

		Harness.Start("MainScene", keepData: true);
		Assert.Equal(coins, Game.coins);
		Assert.Equal(best, Game.SaveData.bestScore);
		Assert.Equal("Surfer", Game.Player.character.name);
		Assert.True(Game.DB.charachters[2].unlocked);
		Assert.True(Game.SaveData.muteSound);
		Assert.Contains("coin_text: " + coins, Harness.Run("wait 0.1", "screen"));
	}

	// The size eases to its target, raising onSizeChange; visibility by the frustum and
	// IsInside by the ground bounds.
	[Fact]
	public void Camera_SizeEases_VisibilityAndInsideByBounds()
	{
		Launch();
		var sizes = new System.Collections.Generic.List<Vector2>();
		Game.Camera.onSizeChange.AddListener(sizes.Add);
		Game.Camera.SetSize(15f);
		Harness.Run("wait 0.1");
		float midway = Game.Camera.Camera.orthographicSize;
		Assert.InRange(midway, 10.1f, 14.9f);
		Harness.Run("wait 2");
		Assert.Equal(15f, Game.Camera.Camera.orthographicSize, 1);
		Assert.Equal(30f, sizes[sizes.Count - 1].y, 1);
		Assert.True(sizes.Count > 5);
		var one = Vector3.one;
		Assert.True(Game.Camera.IsVisible(new Bounds(RiderPos, one)));
		Assert.False(Game.Camera.IsVisible(new Bounds(RiderPos + new Vector3(200f, 0f, -200f), one)));
		Assert.True(Game.Camera.IsInside(new Bounds(new Vector3(500f, 0f, 500f), one)));
		Assert.False(Game.Camera.IsInside(new Bounds(new Vector3(0f, 0f, 1500f), one)));
		Assert.False(Game.Camera.IsInside(new Bounds(new Vector3(1000f, 0f, 0f), one)));
		float z = Game.Camera.camPosition.z;
		Game.Camera.SetTarget(new Vector3(50f, 2f, 0f));
		Assert.Equal(new Vector3(5.625f, 2f, z), Game.Camera.camPosition);
	}
}
