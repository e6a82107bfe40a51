/*
 * Builds the main game scene as a tree of named objects that the game scripts find. It creates an
 * orthographic camera, a Game object carrying the sound, screenshot and gift components, and the
 * particle, database, environment, rocket and player objects, then the UI canvas. The world is
 * laid out so a rider starting at the origin meets coins, a heart and three obstacle walls along
 * its diagonal. BuildCanvas stores each menu's buttons and labels in its panel component's fields
 * and ends with the partial hook for the remaining parts.
 */
using DUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MainScene: the camera, the game's managers, the rider, the world and the UI canvas, with the
/// names and paths the scripts look up.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// A partial method: if no part of Scenes implements it, C# drops the call at the end of
	/// BuildCanvas.
	/// </summary>
	static partial void BuildMainSceneExtras(Transform canvas);

	static void BuildMainScene()
	{
		var camera = Camera("Main Camera");
		camera.orthographic = true;
		// An orthographic size of 10 shows 20 units of height, half above and half below the
		// centre.
		camera.orthographicSize = 10f;
		// Looks down the rider's offset (10, -20, 10), as Controller places it.
		camera.transform.eulerAngles = new Vector3(54.7f, 45f, 0f);
		// Uses the same 2000 by 2000 footprint as the Ground collider below.
		camera.gameObject.AddComponent<CameraMovement>().groundBounds = new Vector3(2000f, 1f, 2000f);

		var game = Node("Game", null, typeof(Game), typeof(ScreenShotTaker), typeof(GiftAnimation));
		var sound = game.AddComponent<SoundManager>();
		sound.bombDrop = Clip("bombDrop");
		sound.missileHitTarget = Clip("missileHitTarget");
		sound.bombExp = Clip("bombExp");
		sound.coin = Clip("coin");
		sound.heartSound = Clip("heart");
		sound.hoverboardCrash = Clip("hoverboardCrash");
		sound.guiButton = Clip("guiButton");
		sound.introMusic = Clip("introMusic");
		sound.hoverboardMove = new[] { Clip("hoverboardMove1"), Clip("hoverboardMove2") };

		var particles = Node("Particles", null).AddComponent<ParticleManager>();
		particles.blueSpark.particles = Node("blueSpark", particles.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		particles.gore.particles = Node("gore", particles.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		particles.bombExplosion.particles = Node("bombExplosion", particles.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

		// Prefabs are assets in Unity: here they wait under an inactive root.
		var prefabs = Node("Prefabs", null);
		prefabs.SetActive(false);
		var db = Node("Database", null).AddComponent<Database>();
		// Rider and Surfer start unlocked and Ninja locked; their order values follow insertion, 0
		// to 2.
		db.charachters.Add(Rider("Rider", 0, true, prefabs.transform));
		db.charachters.Add(Rider("Surfer", 1, true, prefabs.transform));
		db.charachters.Add(Rider("Ninja", 2, false, prefabs.transform));

		var environment = Node("Environment", null, typeof(ProceduralGround)).AddComponent<EnvironmentManager>();
		environment.gun = Node("gun", environment.transform, typeof(MeshRenderer));
		environment.smoke = Node("smoke", environment.transform, typeof(MeshRenderer));
		// The box is 1 unit tall and centred at y = -0.5, so its top face is the plane y = 0.
		var ground = Node("Ground", environment.transform).AddComponent<BoxCollider>();
		ground.size = new Vector3(2000f, 1f, 2000f);
		ground.transform.position = new Vector3(0f, -0.5f, 0f);
		// The rider starts at the origin heading 45 degrees (after a retry, 45 or -45): coins lie on
		// both diagonals, a heart on the first, and walls of layer-13 tiles cross the first at 40,
		// 100 (reached while flickering) and 160.
		for (int i = 1; i <= 5; i++)
		{
			// For i from 1 to 5, coin1 to coin5 lie at (3i, 0.5, 3i) and coin6 to coin10 are
			// mirrored at (-3i, 0.5, 3i). coin5 is about 21.2 units from the origin.
			CoinAt("coin" + i, environment.transform, new Vector3(3f * i, 0.5f, 3f * i), Coin.Type.Coin);
			CoinAt("coin" + (i + 5), environment.transform, new Vector3(-3f * i, 0.5f, 3f * i), Coin.Type.Coin);
		}
		// At (20, 0.5, 20), about 28.3 units out along the first diagonal, past its last coin.
		CoinAt("heart", environment.transform, new Vector3(20f, 0.5f, 20f), Coin.Type.Heart);
		foreach (float distance in new[] { 40f, 100f, 160f })
		{
			var wave = Node("wave" + distance, environment.transform).AddComponent<WaveObstacle>();
			wave.count = 5;
			// Each wave's tile template sits in the scene; Init copies it and hides it.
			wave.tilePrefab = Node("tile", wave.transform, typeof(BoxCollider));
			wave.tilePrefab.layer = 13;
			// Unrotated, so the tiles run along z; the wall's middle sits on the diagonal.
			wave.transform.position = new Vector3(distance, 0f, distance) / 1.4142f - new Vector3(0f, 0f, 2.5f);
		}

		var rockets = Node("RocketManager", null).AddComponent<RocketManager>();
		// Three bombs, each with a collider, a Rigidbody, a Bomb, its own smoke material, and mesh
		// and trail children.
		for (int i = 0; i < 3; i++)
		{
			var bomb = Node("bomb" + i, rockets.transform, typeof(BoxCollider), typeof(Rigidbody)).AddComponent<Bomb>();
			bomb.smokeMat = new Material();
			Node("mesh", bomb.transform, typeof(MeshRenderer));
			Node("trail", bomb.transform, typeof(ParticleSystem));
		}

		var player = Node("Player", null, typeof(BoxCollider), typeof(Animator));
		// Body adds a kinematic Rigidbody before Controller is added.
		Body(player);
		var controller = player.AddComponent<Controller>();
		controller.camOffset = new Vector3(10f, -20f, 10f);
		// The curve eases from 1 at time 0 to 0.9 at time 1.
		controller.jumpCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0.9f);
		// Starts at the origin, half a unit up, the same height as the coins.
		player.transform.position = new Vector3(0f, 0.5f, 0f);
		var gore = Node("gore", player.transform);
		// Three gore parts, each a kinematic body with a ps particle child.
		for (int i = 0; i < 3; i++)
			Node("ps", Body(Node("part" + i, gore.transform)).transform, typeof(ParticleSystem));

		BuildCanvas();
	}

	static void BuildCanvas()
	{
		var canvas = Rect("Canvas", null, 1080f, 1920f);
		canvas.gameObject.AddComponent<Canvas>();
		canvas.gameObject.AddComponent<DUIRoot>();
		var ui = canvas.gameObject.AddComponent<UIManager>();
		var t = canvas.transform;
		ui.logoCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		ui.backgroundGradientMat = new Material();
		ui.lightBlue = new Color(0.4f, 0.8f, 1f);
		ui.darkBlue = new Color(0f, 0.2f, 0.8f);

		ui.topBarRect = Rect("topBar", t, 1080f, 200f);
		var score = Rect("score", ui.topBarRect);
		Label("score_text", score, "0");
		Label("best_text", score);
		// The coin icon is a child of coin_text, not of topBar.
		Rect("icon", Label("coin_text", ui.topBarRect, "0").transform);
		Rect("pause_button", ui.topBarRect).gameObject.AddComponent<DUIRaycaster>();
		ui.coinBar = Rect("coinBar", Rect("bars", t, 600f, 20f), 600f, 20f);
		ui.coinBar.gameObject.AddComponent<Image>();
		ui.reloadingBarContainer = Rect("reloadingBar", t, 600f, 20f).gameObject;
		ui.reloadingBarRect = Rect("bar", ui.reloadingBarContainer.transform, 600f, 20f);
		ui.reloadingBarRect.gameObject.AddComponent<Image>();
		ui.coinCounterContainer = Rect("coinCounter", t).gameObject;
		ui.superPowerFrame = Rect("superPowerFrame", t).gameObject.AddComponent<Image>();
		ui.lifebar = Rect("lifebar", t).gameObject.AddComponent<Lifebar>();
		// Exactly three hearts; the screen command prints how many of them are active.
		ui.lifebar.hearts = new[] { Rect("heart1", ui.lifebar.transform).gameObject, Rect("heart2", ui.lifebar.transform).gameObject, Rect("heart3", ui.lifebar.transform).gameObject };
		ui.counterText = Label("counter", t);
		Rect("hint", Label("pause_text", t).transform);
		Rect("Joystick", t).gameObject.AddComponent<Joystick>();
		Label("PowerUpTimer", t);

		ui.sharePanel = Rect("sharePanel", t, 1080f, 1920f);
		ui.sharePanel.gameObject.AddComponent<DUIRaycaster>();
		ui.shareBG = Rect("shareBG", ui.sharePanel);
		ui.shareFrameRect = Rect("shareFrame", ui.sharePanel);
		ui.photoImg = Rect("photo", ui.shareFrameRect).gameObject.AddComponent<Image>();
		ui.megacoolGifPreview = Rect("gif", ui.shareFrameRect).gameObject.AddComponent<MegacoolGifPreview>();
		ui.shareBottomBar = Rect("shareBottomBar", ui.sharePanel);
		ui.shareButton = Rect("shareButton", ui.sharePanel);
		ui.shareButton.gameObject.AddComponent<RhombButton>();

		// Each panel is a full-canvas rect holding its menu component, and its buttons and labels
		// are created as its children and stored in its fields.
		var start = Panel<StartGameScreen>("startScreen", t);
		start.playButton = Button("play", start.transform);
		start.settingsButton = Button("settings", start.transform);
		start.charactersButton = Button("characters", start.transform);
		start.freeGiftButton = Button("gift", start.transform);
		// The button's parent is looked up by name with t.Find, so that name must match the panel
		// name just given; freeGift below works the same way.
		Panel<RetryScreen>("retryScreen", t).retryButton = Button("retry", t.Find("retryScreen"));
		var selector = Panel<CharacterSelectorMenu>("selector", t);
		selector.nameText = Label("name", selector.transform);
		selector.previousButton = Button("previous", selector.transform);
		selector.nextButton = Button("next", selector.transform);
		selector.backButton = Button("back", selector.transform);
		Panel<FreeGiftMenu>("freeGift", t).backButton = Button("back", t.Find("freeGift"));
		var over = Panel<GameOverScreen>("gameOver", t);
		over.retryButton = Button("retry", over.transform);
		over.settingsButton = Button("settings", over.transform);
		over.charactersButton = Button("characters", over.transform);
		over.shareButton = Button("share", over.transform);
		var prize = Panel<PrizeMenu>("prize", t);
		prize.prizeText = Label("text", prize.transform);
		prize.shareButton = Button("share", prize.transform);
		prize.backButton = Button("back", prize.transform);
		var settings = Panel<SettingsMenu>("settings", t);
		settings.controlsButton = Button("controls", settings.transform);
		settings.musicButton = Button("music", settings.transform);
		settings.effectsButton = Button("effects", settings.transform);
		settings.backButton = Button("back", settings.transform);

		Label("title", Rect("logo", t, 600f, 300f), "LOGO");
		var background = Rect("background_image", t, 1080f, 1920f);
		background.gameObject.AddComponent<Image>().color = new Color(0.1f, 0.1f, 0.2f);
		background.gameObject.AddComponent<Button>();

		// Hands the canvas transform to the extras hook once every panel above exists.
		BuildMainSceneExtras(t);
	}

	static Character Rider(string name, int order, bool unlocked, Transform prefabs)
	{
		var prefab = Node(name, prefabs);
		// board and defaultMesh become kinematic bodies, the gun hangs under armedMesh, and trail
		// sits on the prefab root.
		Body(Node("board", prefab.transform, typeof(MeshRenderer)));
		Body(Node("defaultMesh", prefab.transform, typeof(MeshRenderer)));
		Node("gun", Node("armedMesh", prefab.transform, typeof(MeshRenderer)).transform);
		Node("trail", prefab.transform, typeof(TrailRenderer));
		// Unlocked riders are also the default characters, and productID is empty for all three.
		return new Character { name = name, order = order, defaultCharacter = unlocked, unlocked = unlocked, prefab = prefab, productID = "" };
	}

	static void CoinAt(string name, Transform parent, Vector3 position, Coin.Type type)
	{
		var coin = Node(name, parent, typeof(MeshRenderer)).AddComponent<Coin>();
		coin.type = type;
		coin.transform.position = position;
	}

	static T Panel<T>(string name, Transform canvas) where T : Component
	{
		// Every panel is a 1080 by 1920 rect directly under the given canvas, carrying one
		// component of type T.
		return Rect(name, canvas, 1080f, 1920f).gameObject.AddComponent<T>();
	}

	static GameObject Body(GameObject go)
	{
		// A kinematic body is not moved by physics, only by code. The same object is returned so
		// calls can nest, as in Body(Node(...)).
		go.AddComponent<Rigidbody>().isKinematic = true;
		return go;
	}
}
