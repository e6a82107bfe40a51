/*
 * Drives the game's screen-space UI. It finds and initializes the child menus, wires button and
 * game-event listeners, and animates HUD pieces such as the coin and reloading bars, score text,
 * logo, background fade and share panel. Init must run first, because every other member relies on
 * the references, baseline sizes, coin scale and gradient colors it captures. Most transitions are
 * coroutines on this component, and LoadUnderTheHood, ShowPhotoFrame and HidePhotoFrame call
 * StopAllCoroutines, which cancels any fade, slide or countdown still running. Pausing and
 * resuming go through the full-screen background image, whose click starts a three-second
 * real-time countdown before Game.Resume.
 */
using System.Collections;
using System.Collections.Generic;
using DUI;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class UIManager : MonoBehaviour
{
	public enum ScreenType : int
	{
		Main = 0, 
		GamePlay = 1, 
		CharSelection = 2, 
		GameOver = 3, 
		FreeGift = 4, 
		WinAPrize = 5, 
		SharePhoto = 6, 
		Settings = 7
	}

	public AnimationCurve logoCurve;

	public RectTransform coinBar;

	public Image superPowerFrame;

	Text _pauseText;

	public DUIRaycaster _pauseButton;

	/// <summary>
	/// Set while the resume countdown runs, so further taps on the background during those three
	/// seconds start no second countdown.
	/// </summary>
	bool _isUnpausing;

	/// <summary>
	/// Background tint captured in InitializeComponents; the fade coroutines scale only its alpha,
	/// so its RGB stays the same across every fade.
	/// </summary>
	Color _backgroundColor;

	RectTransform _scoreRect;

	RectTransform _coinTextRect;

	GameObject _joystick;

	/// <summary>
	/// Full width of the coin bar, read once in Init; SetCoinCount sizes the bar as a fraction of
	/// this value.
	/// </summary>
	float _coinBarWidth;

	public RectTransform reloadingBarRect;

	public RectTransform topBarRect;

	Image reloadingBarImage;

	public GameObject reloadingBarContainer;

	public GameObject coinCounterContainer;

	/// <summary>
	/// Target Y position that Update eases the top bar toward: -100 while space for ads is shown, 0
	/// otherwise.
	/// </summary>
	float m_barYpos;

	float _reloadingBarWidth;

	/// <summary>
	/// Resting scale of the coin text; ScaleUpCoinText enlarges the text past it and Update eases
	/// it back.
	/// </summary>
	Vector3 _coinScale;

	public Material backgroundGradientMat;

	public Lifebar lifebar;

	Texture2D screenShot;

	public Image photoImg;

	public RectTransform sharePanel;

	public RectTransform shareRewardStaticImagePos;

	public RectTransform shareButton;

	public RectTransform shareBG;

	public RectTransform shareBottomBar;

	/// <summary>
	/// Original gradient colors read from the material in Init, so SetBackgroundGradient(float)
	/// changes alpha relative to these colors and not to colors set later.
	/// </summary>
	Color gradientBackground1;

	Color gradientBackground2;

	public Color lightBlue;

	public Color darkBlue;

	public Texture2D gameOverSnaphotSprite;

	public Text counterText;

	/// <summary>
	/// Index into the filtered list of halloween characters that trailer mode cycles through; it
	/// wraps to 0 once it reaches the list count.
	/// </summary>
	int currentHalloweenChar;

	public MegacoolGifPreview megacoolGifPreview;

	public RectTransform shareFrameRect;

	/// <summary>
	/// Chooses what the share button sends: the GIF preview when true, the still snapshot in
	/// photoImg otherwise.
	/// </summary>
	bool gifPreviewActive;

	public StartGameScreen startScreen { get; private set; }

	public CharacterSelectorMenu selectorMenu { get; private set; }

	public GameOverScreen gameOverScreen { get; private set; }

	public RectTransform logoRect { get; private set; }

	public FreeGiftMenu freeGiftMenu { get; private set; }

	public PrizeMenu prizeMenu { get; private set; }

	public SettingsMenu settingsMenu { get; private set; }

	public Text coinText { get; private set; }

	public RectTransform coinRect { get; private set; }

	public Text scoreText { get; private set; }

	public Text bestText { get; private set; }

	public Text powerUpTimer { get; private set; }

	public Joystick joystick { get; private set; }

	public RetryScreen retryScreen { get; private set; }

	public Image backroundImage { get; private set; }

	public bool fromGameOverScreen { get; set; }

	public Texture2D prizeSnapshotSprite { get; private set; }

	public string shareMessage { get; set; }

	public bool photoShown { get; private set; }

	public Canvas canvas { get; private set; }

	/// <summary>
	/// Must be called before any other member. The order matters: FindComponents fills the
	/// references that InitializeComponents and AddListeners use, and the bar widths are read
	/// before SetCoinCount, which multiplies by them.
	/// </summary>
	public void Init()
	{
		canvas = GetComponent<Canvas>();
		lifebar.Init();
		FindComponents();
		InitializeComponents();
		AddListeners();
		bestText.gameObject.SetActive(false);
		scoreText.gameObject.SetActive(false);
		_pauseButton.gameObject.SetActive(false);
		_pauseText.gameObject.SetActive(false);
		// Waits one second, then fades the background image out through HidingBackgound.
		Invoke("FirstShow", 1f);
		HideControls();
		_coinBarWidth = coinBar.sizeDelta.x;
		_reloadingBarWidth = reloadingBarRect.sizeDelta.x;
		SetCoinCount(0, 20);
		reloadingBarImage = reloadingBarRect.GetComponent<Image>();
		_coinScale = _coinTextRect.localScale;
		gradientBackground1 = backgroundGradientMat.GetColor("_Color");
		gradientBackground2 = backgroundGradientMat.GetColor("_Color2");
		sharePanel.GetComponent<DUIRaycaster>().onPointerDown += HidePhotoFrame;
		coinRect = coinText.rectTransform.GetChild(0).GetComponent<RectTransform>();
		gameOverSnaphotSprite = Game.screenShotTaker.CreateSnapShot();
		prizeSnapshotSprite = Game.screenShotTaker.CreateSnapShot();
		backroundImage.gameObject.SetActive(true);
		// Moving the background to the last sibling draws it above every other child, so it covers
		// the UI until FirstShow fades it away.
		backroundImage.rectTransform.SetAsLastSibling();
		logoRect.SetSiblingIndex(transform.childCount - 3);
	}

	public void ShowBars(bool show)
	{
		coinBar.parent.gameObject.SetActive(show);
		reloadingBarContainer.SetActive(show);
	}

	/// <summary>
	/// Outside the editor, encodes the shown sprite's texture as JPG into share.jpg under
	/// persistentDataPath, deleting any older copy first, and passes that path and shareMessage to
	/// the native share call. In the editor it only logs the message.
	/// </summary>
	void ShareCurrentSnapshot()
	{		
		EventManager.gameOverScreenEvents.RaiseEvent(EventManager.GameOverScreen.ShareButton);
		if (!Application.isEditor)
		{
			byte[] bytesPhoto = photoImg.sprite.texture.EncodeToJPG();
			string strName = "share.jpg";
			string imagePath = Application.persistentDataPath + "/" + strName;
			if(File.Exists(imagePath))
			   File.Delete(imagePath);
			File.WriteAllBytes(imagePath, bytesPhoto);
			NativeShare.Share(imagePath,"Twisty Board By PELNODORGames",shareMessage,true,"com.lhdllp.games.twistyboard");
		}
		else
		{
			Debug.Log(string.Format("{0}", shareMessage));
		}
	}

	public void SetBackgroundGradient(Color c1, Color c2)
	{
		backgroundGradientMat.SetColor("_Color", c1);
		backgroundGradientMat.SetColor("_Color2", c2);		
	}

	/// <summary>
	/// Only alpha changes; for example a = .5 keeps both captured colors and halves their opacity.
	/// </summary>
	public void SetBackgroundGradient(float a)
	{		
		backgroundGradientMat.SetColor("_Color", gradientBackground1.SetAlpha(a));
		backgroundGradientMat.SetColor("_Color2", gradientBackground2.SetAlpha(a));
	}

	/// <summary>
	/// Example: count 5 with total 20 gives norm .25, so the bar is a quarter of its full width and
	/// tinted 25% of the way from lightBlue toward darkBlue.
	/// </summary>
	public void SetCoinCount(int count, float total)
	{
		float norm = count / total;
		coinBar.sizeDelta = new Vector2(_coinBarWidth * norm, coinBar.sizeDelta.y);
		coinBar.GetComponent<Image>().color = Color.Lerp(lightBlue, darkBlue, norm);
	}

	/// <summary>
	/// Sets only the width; unlike the count overload it leaves the bar color as it is.
	/// </summary>
	public void SetCoinCount(float normalizedValue)
	{
		coinBar.sizeDelta = new Vector2(_coinBarWidth * normalizedValue, coinBar.sizeDelta.y);
	}

	/// <summary>
	/// Relies on fixed child paths such as "topBar/score" under this transform; renaming or moving
	/// those objects breaks these lookups.
	/// </summary>
	void FindComponents()
	{
		_scoreRect = transform.Find("topBar/score").GetComponent<RectTransform>();
		retryScreen = GetComponentInChildren<RetryScreen>();
		startScreen = GetComponentInChildren<StartGameScreen>();
		logoRect = transform.Find("logo").GetComponent<RectTransform>();
		scoreText = transform.Find("topBar/score/score_text").GetComponent<Text>();
		bestText = transform.Find("topBar/score/best_text").GetComponent<Text>();
		coinText = transform.Find("topBar/coin_text").GetComponent<Text>();
		_pauseButton = transform.Find("topBar/pause_button").GetComponent<DUIRaycaster>();
		backroundImage = transform.Find("background_image").GetComponent<Image>();
		_pauseText = transform.Find("pause_text").GetComponent<Text>();
		selectorMenu = GetComponentInChildren<CharacterSelectorMenu>();
		gameOverScreen = GetComponentInChildren<GameOverScreen>();
		freeGiftMenu = GetComponentInChildren<FreeGiftMenu>();
		prizeMenu = GetComponentInChildren<PrizeMenu>();
		settingsMenu = GetComponentInChildren<SettingsMenu>();
		_joystick = transform.Find("Joystick").gameObject;
		powerUpTimer = transform.Find("PowerUpTimer").GetComponent<Text>();
		joystick = _joystick.GetComponent<Joystick>();
		_coinTextRect = coinText.rectTransform;
		sharePanel.gameObject.SetActive(false);
		
		ShowSpaceForAds(true);
	}

	public void ShowSuperPowerFrame(bool show)
	{
		StartCoroutine(ShowingSuperPowerFrame(show));
	}

	public void FlashSuperPowerFrame(bool show)
	{
		superPowerFrame.gameObject.SetActive(show);
	}

	/// <summary>
	/// Fading in turns the frame on and cross-fades it over half a second. Fading out waits the
	/// same half second before deactivating, so the fade can finish first.
	/// </summary>
	IEnumerator ShowingSuperPowerFrame(bool show)
	{
		if (show)
		{
			superPowerFrame.gameObject.SetActive(true);
			superPowerFrame.CrossFadeAlpha(1, .5f, true);
		}
		else
		{
			superPowerFrame.CrossFadeAlpha(0, .5f, true);
			yield return new WaitForSeconds(.5f);
			superPowerFrame.gameObject.SetActive(false);
		}
	}

	public void OnSettingsPressed(bool fromGameOver)
	{
		settingsMenu.fromGameOverScreen = fromGameOver;
		ShowSpaceForAds(false);
		logoRect.gameObject.SetActive(false);
		startScreen.Hide(false);
		settingsMenu.Show(false);
	}

	public void SwitchControls(int contols)
	{
		if (contols == 0)
		{
			_joystick.SetActive(false);			
		}
		else
		{			
			_joystick.SetActive(true);
		}
	}

	public void HideControls()
	{
		_joystick.SetActive(false);
	}

	void InitializeComponents()
	{
		startScreen.Init();
		retryScreen.Init();
		selectorMenu.Init();
		freeGiftMenu.Init();
		gameOverScreen.Init();
		prizeMenu.Init();
		settingsMenu.Init();
		_backgroundColor = backroundImage.color;
		// Passing true also finds inactive buttons, so buttons on hidden menus play the click
		// sound as well.
		foreach (var btn in FindObjectsOfType<Button>(true))
			btn.onClick.AddListener(() => Game.Sound.Play(Game.Sound.guiButton));

	}

	void HideAll()
	{
		startScreen.Hide(false);
		selectorMenu.Hide();
		freeGiftMenu.Hide();
		gameOverScreen.Hide(false);
		prizeMenu.Hide();
		retryScreen.Hide(false);
		settingsMenu.Hide(false);
	}

	/// <summary>
	/// The coroutine runs loadAction only once the background is fully opaque, so the load happens
	/// behind a covered screen.
	/// </summary>
	public void LoadUnderTheHood(System.Action loadAction)
	{
		StopAllCoroutines();
		StartCoroutine(loadingUnderHood(loadAction));
	}

	public void EndLoadUnderTheHood()
	{
		StartCoroutine(HidingBackgound());
	}

	void AddListeners()
	{
		backroundImage.GetComponent<Button>().onClick.AddListener(Unpause);
		_pauseButton.onPointerDown += OnPausePressed;
		shareButton.GetComponent<RhombButton>().AddListener(OnSharePressed);

		EventManager.onRunDidStart.AddListener(OnRunDidStart);

		// Coin text changes straight from the event; score changes go through OnScoreChange, which
		// also resizes the text.
		EventManager.onCoinAmountDidChange.AddListener(c => coinText.text = c.ToString());
		EventManager.onScoreDidChange.AddListener(OnScoreChange);
		EventManager.onNewBestScored.AddListener(s => { bestText.text = Local.Localize("TOP") + " " + s; });
	}

	void OnSharePressed()
	{
		Game.LogEvent("SliderButtons", "SharePressed", "share_gif", 1);
		if (gifPreviewActive)
		{
			if (!Application.isEditor)
			{
				Megacool.Instance.Share();
			}
		}
		else
		{
			ShareCurrentSnapshot();
		}
	}

	/// <summary>
	/// In trailer mode, each change made while Game.score is even (note: Game.score, not the score
	/// argument) switches the player to the next halloween character.
	/// </summary>
	void OnScoreChange(int score)
	{
		if (Game.Instance.trailerMode && Game.score % 2 == 0)
		{
			List<Character> halloweenChars = Game.DB.charachters.FindAll(c => c.halloween);
			if (currentHalloweenChar >= halloweenChars.Count)
				currentHalloweenChar = 0;
			Game.SaveData.selectedCharacter = halloweenChars[currentHalloweenChar++].index;
			Game.Player.SetCharacter(Game.GetCurentCharachter());
		}
		// The text shrinks horizontally as digits grow: 1000 gives .7 and 10000 gives .5. The
		// scale is only reassigned when it differs.
		float size = 1f;
		if (score > 9999)
			size = .5f;
		else if (score > 999)
			size = .7f;
		if (scoreText.rectTransform.localScale.x != size)
			scoreText.rectTransform.localScale = new Vector3(size, 1, 1);
		scoreText.text = score.ToString();
	}

	void OnRunDidStart()
	{
		_scoreRect.localScale = new Vector3(.5f, .5f, .5f);
		HideLogo();
		bestText.gameObject.SetActive(false);
		scoreText.gameObject.SetActive(true);
		_pauseButton.gameObject.SetActive(true);
		_coinTextRect.localScale = _coinScale;
	}

	/// <summary>
	/// The texture becomes a sprite pivoted at its corner covering its whole area. photoShown is
	/// set true at once, although the coroutine sets it again when the slide finishes.
	/// </summary>
	public void ShowPhotoFrame(Texture2D txt, string shareMsg, bool gif)
	{
		shareMessage = shareMsg;
		gifPreviewActive = gif;
		photoImg.sprite = Sprite.Create(txt, new Rect(0, 0, txt.width, txt.height), Vector2.zero);
		StopAllCoroutines();
		StartCoroutine(showingPhotoFrame(true, gif));
		photoShown = true;
	}

	public void HidePhotoFrame()
	{
		StopAllCoroutines();
		StartCoroutine(showingPhotoFrame(false, gifPreviewActive));
	}

	public void SaveGameOverSnapshot(Texture2D txt)
	{
		gameOverSnaphotSprite = txt;
	}

	public void SavePrizeSnapshot(Texture2D txt)
	{
		prizeSnapshotSprite = txt;
	}

	/// <summary>
	/// Forces timeScale to 1, so the panel animates even while the game was paused. The slide
	/// itself uses unscaled time.
	/// </summary>
	IEnumerator showingPhotoFrame(bool show, bool gif)
	{
		Time.timeScale = 1;
		megacoolGifPreview.gameObject.SetActive(gif); 
		photoImg.enabled = !gif;
		if (show)
		{
			sharePanel.anchoredPosition = new Vector2(0, -sharePanel.sizeDelta.y);
			sharePanel.gameObject.SetActive(true);
			if (gif)
			{

				// The GIF frame takes 65% of the screen height in canvas units, at the screen's
				// aspect ratio. For example, 1080x1920 at canvas scale 1 gives 1248 high by 702
				// wide, and the backdrop adds 30 to each side.
				float height = (Screen.height * 0.65f) / canvas.transform.localScale.x;
				float width = height * ((float)Screen.width / Screen.height);

				shareFrameRect.sizeDelta = new Vector2(width, height);
				shareBG.sizeDelta = new Vector2(width + 30, height + 30);
				shareBG.gameObject.SetActive(true);
				if (!Application.isEditor)
				{
					megacoolGifPreview.StartPreview();
				}
			}
			else
			{
				shareBG.sizeDelta = new Vector2(663, 663);
				shareFrameRect.sizeDelta = new Vector2(633, 633);
				shareBottomBar.sizeDelta = new Vector2(shareFrameRect.rect.width, 1);
			}
		}
		Vector3 pos = show ? Vector3.zero : new Vector3(0, -sharePanel.sizeDelta.y, 0);
		// Eases toward the target by a factor of unscaledDeltaTime*20 each frame until within .1
		// units; hiding slides the panel down by its own height.
		while (Mathf.Abs(sharePanel.anchoredPosition.y - pos.y) > .1f)
		{
			sharePanel.anchoredPosition = Vector3.Lerp(sharePanel.anchoredPosition, pos, Time.unscaledDeltaTime * 20);
			yield return null;
		}
		if (!show)
		{
			if (!Application.isEditor)
			{
				megacoolGifPreview.StopPreview();
			}
			sharePanel.gameObject.SetActive(false);
		}
		photoShown = show;
		yield return null;
	}

	/// <summary>
	/// Adds this run's time to the saved total before raising the overall-time event, so that event
	/// carries the updated sum.
	/// </summary>
	public void OnGameOver(float delay = 1f)
	{
		EventManager.worldSurvivalTimeDurationEvent.RaiseEvent(Game.Environment.proceduralGround.GetCurrentTheme().name, Game.runTimer);
		Game.SaveData.totalTimerSurvived += Game.runTimer;
		EventManager.overallSurvivalTimeDurationEvent.RaiseEvent(Game.SaveData.totalTimerSurvived);

		SetCoinCount(0, 1);
		// A new best shows just the localized "TOP" label; otherwise the label is followed by the
		// mode's high score.
		bestText.text = Game.newBest ? Local.Localize("TOP") : Local.Localize("TOP") + " " + Game.modeHighScore;
		bestText.gameObject.SetActive(true);
		_pauseButton.gameObject.SetActive(false);
		gameOverScreen.fromUIManager = true;
		gameOverScreen.StartAnimation(delay);
		powerUpTimer.gameObject.SetActive(false);
		_coinTextRect.localScale = _coinScale;
		ShowSpaceForAds(true);
		ShowBars(false);
	}

	/// <summary>
	/// Does nothing unless a run is in progress. It makes the background a click target at 30%
	/// white, and that click calls Unpause through the listener added in AddListeners.
	/// </summary>
	public void OnPausePressed()
	{
		if (!Game.isPlaying)
			return;
		EventManager.gamePlayScreenEvents.RaiseEvent(EventManager.GamePlayScreen.PauseButton);
		Game.Pause();
		backroundImage.raycastTarget = true;
		_pauseText.text = string.Empty;
		_pauseText.transform.GetChild(0).gameObject.SetActive(true);
		backroundImage.color = new Color(1, 1, 1, .3f);
		backroundImage.gameObject.SetActive(true);
		_pauseText.gameObject.SetActive(true);
	}

	public void ShowReloadingBar(bool show)
	{
		reloadingBarContainer.SetActive(show);
		coinCounterContainer.SetActive(show);
	}

	/// <summary>
	/// value runs from 0 to 1: the hue goes from red at 0 to hue .15 (yellow-orange) at 1, and the
	/// width scales linearly with value.
	/// </summary>
	public void SetReloadingBar(float value)
	{
		reloadingBarImage.color = Color.HSVToRGB(value * 0.15f, 1, 1);
		reloadingBarRect.sizeDelta = new Vector2(_reloadingBarWidth * value, reloadingBarRect.sizeDelta.y);
	}

	/// <summary>
	/// Hides the pause text's first child and starts the countdown only when the game is paused and
	/// no countdown is already running.
	/// </summary>
	void Unpause()
	{
		if (Game.isPaused && !_isUnpausing)
		{
			_isUnpausing = true;
			_pauseText.transform.GetChild(0).gameObject.SetActive(false);
			_pauseText.text = "3";
			StartCoroutine(Unpausing());
		}
	}

	public void ShowScore(bool show)
	{
		scoreText.gameObject.SetActive(show);
		bestText.gameObject.SetActive(show);
	}

	public void ShowSpaceForAds(bool show)
	{
		m_barYpos = show ? -100 : 0;
	}

	/// <summary>
	/// Both camera toggles use the canvas's worldCamera, so the canvas needs one assigned.
	/// </summary>
	public void DisableUICamera()
	{
		var c = GetComponent<Canvas>();
		c.renderMode = RenderMode.ScreenSpaceOverlay;
		c.worldCamera.gameObject.SetActive(false);
	}

	public void EnableUICamera()
	{
		var c = GetComponent<Canvas>();
		c.renderMode = RenderMode.ScreenSpaceCamera;
		c.worldCamera.gameObject.SetActive(true);
	}

	/// <summary>
	/// Unlike Init, showing sends the background to sibling index 0, behind the other children.
	/// </summary>
	public void ShowDefaulBackground(bool show)
	{
		if (show)
		{
			StartCoroutine(ShowingBackgound(1f));
			backroundImage.rectTransform.SetSiblingIndex(0);
		}
		else
		{
			StartCoroutine(HidingBackgound());
		}
	}

	public void ShowLogo()
	{
		StartCoroutine(ShowingLogo());
	}

	/// <summary>
	/// Alpha rises by six per unscaled second, so the cover takes about a sixth of a second. The
	/// menus are hidden and the logo slides in while it fades up.
	/// </summary>
	IEnumerator loadingUnderHood(System.Action loadAction)
	{
		float a = 0;
		backroundImage.gameObject.SetActive(true);
		backroundImage.color = Color.clear;
		ShowLogo();
		HideAll();
		while (a < 1)
		{
			a += Time.unscaledDeltaTime * 6;
			backroundImage.color = _backgroundColor.SetAlpha(a);
			yield return null;
		}
		loadAction();
	}

	IEnumerator ShowingBackgound(float a)
	{
		backroundImage.color = Color.clear;
		backroundImage.gameObject.SetActive(true);
		Color c = _backgroundColor;
		c.a = a;
		// Lerps toward the target each frame and stops once Unity's Color equality treats the two
		// as equal.
		while (backroundImage.color != c)
		{
			backroundImage.color = Color.Lerp(backroundImage.color, c, Time.unscaledDeltaTime * 6);
			yield return null;
		}
	}

	IEnumerator HidingBackgound(float a=0)
	{
		Color c = backroundImage.color;
		c.a = a;
		while (backroundImage.color != c)
		{
			backroundImage.color = Color.Lerp(backroundImage.color, c, Time.unscaledDeltaTime * 6);
			yield return null;
		}
		backroundImage.gameObject.SetActive(false);
	}

	/// <summary>
	/// Counts 3, 2, 1 with a click sound each second in real time, so the game's time scale does
	/// not affect it. Only after that does it hide the overlay, resume the game and reset the
	/// flags.
	/// </summary>
	IEnumerator Unpausing()
	{
		int countDown = 3;
		Game.Sound.PauseMusic();
		Game.Sound.MuteEffects(Game.SaveData.muteEffects);
		Game.Sound.MuteMusic(Game.SaveData.muteSound);
		while (countDown > 0)
		{
			_pauseText.text = countDown.ToString();
			countDown--;
			Game.Sound.Play(Game.Sound.guiButton);
			yield return new WaitForSecondsRealtime(1);
		}
		Game.Sound.ResumeMusic();
		backroundImage.gameObject.SetActive(false);
		_pauseText.gameObject.SetActive(false);
		Game.Resume();

		_pauseText.text = string.Empty;
		_isUnpausing = false;
		backroundImage.raycastTarget = false;
	}

	void FirstShow()
	{
		StartCoroutine(HidingBackgound());
	}

	public void HideLogo()
	{
		StartCoroutine(RemovingLogo());
	}

	public void StartCount(System.Action action)
	{
		StartCoroutine(counter(action));
	}

	/// <summary>
	/// Shows 3, 2, 1 half a second apart in scaled time, then calls action and hides the text one
	/// second later.
	/// </summary>
	IEnumerator counter(System.Action action)
	{
		counterText.gameObject.SetActive(true);
		int i = 3;
		while (i > 0)
		{
			counterText.text = "\n" + i;
			yield return new WaitForSeconds(.5f);
			i--;
		}
		counterText.text = string.Empty;
		action();
		yield return new WaitForSeconds(1f);
		counterText.gameObject.SetActive(false);
		yield return null;
	}

	public void OpenSelector(bool fromGameOverScreen = false)
	{
		SetBackgroundGradient(.5f);
		this.fromGameOverScreen = fromGameOverScreen;
		selectorMenu.Show(false);
		logoRect.gameObject.SetActive(false);
		Game.UI.ShowBars(false);
		coinText.gameObject.SetActive(false);
	}

	/// <summary>
	/// Slides the logo left by the canvas width along logoCurve in about a sixth of a second, then
	/// deactivates it; this uses scaled deltaTime.
	/// </summary>
	IEnumerator RemovingLogo()
	{
		float norm = 0;
		float canvasSize = DUIRoot.Instance.canvasSize.x;
		while (norm < 1)
		{
			norm += Time.deltaTime * 6;
			logoRect.anchoredPosition =
				new Vector2(-canvasSize * logoCurve.Evaluate(norm), logoRect.anchoredPosition.y);
			yield return null;
		}
		yield return null;
		logoRect.gameObject.SetActive(false);
	}

	/// <summary>
	/// Invoke by name calls the parameterless overload of the same name after the delay.
	/// </summary>
	public void ShowRetryScreen(float delay)
	{
		Invoke("ShowRetryScreen", delay);
	}

	public void ShowFreeGiftScreen(float delay)
	{
		Invoke("ShowFreeGiftScreen", delay);
	}

	public void ShowFreeGiftScreen()
	{
		Game.UI.startScreen.Hide(false);
		Game.UI.SetBackgroundGradient(.5f);
		Game.UI.freeGiftMenu.Show();
		Game.GiftAnimation.Open();
	}

	public void ShowRetryScreen()
	{
		retryScreen.Show();
	}

	/// <summary>
	/// The reverse of RemovingLogo, evaluating the curve at 1 - norm, at half the speed (about a
	/// third of a second).
	/// </summary>
	IEnumerator ShowingLogo()
	{
		float norm = 0;
		logoRect.gameObject.SetActive(true);
		float canvasSize = DUIRoot.Instance.canvasSize.x;
		while (norm < 1)
		{
			norm += Time.deltaTime * 3;
			logoRect.anchoredPosition = new Vector2(-canvasSize * logoCurve.Evaluate(1f - norm),
				logoRect.anchoredPosition.y);
			yield return null;
		}
		yield return null;
	}

	public void ShowStartScreen()
	{
		Game.Sound.PlayIntroMusic();
		lifebar.SetLifes(Game.StartLifes);		
		startScreen.Show();
		ShowScore(true);
		bestText.gameObject.SetActive(false);
		coinText.gameObject.SetActive(true);
		logoRect.gameObject.SetActive(true);
		// A total of 10 here, against 20 in Init and 1 at game over; with a count of 0, each of
		// these empties the bar.
		SetCoinCount(0, 10);
		SetReloadingBar(0);
		ShowBars(true);
		ShowSpaceForAds(true);
	}

	public void ShowTransparentBackground(bool show)
	{

	}

	public void ScaleUpCoinText()
	{
		// Adds .15 on each axis; Update then eases the scale back to _coinScale unless the gift
		// animation is active.
		_coinTextRect.localScale = _coinScale + new Vector3(.15f, .15f, .15f);
	}

	protected void Update()
	{
		if (topBarRect.anchoredPosition.y != m_barYpos)
			topBarRect.anchoredPosition = Vector3.Lerp(topBarRect.anchoredPosition, new Vector2(topBarRect.anchoredPosition.x, m_barYpos), Time.deltaTime * 15);
		// The check on _coinTextRect skips the ease-back until FindComponents has assigned the
		// rect.
		if (!Game.GiftAnimation.isActive && _coinTextRect)
			_coinTextRect.localScale = Vector3.Lerp(_coinTextRect.localScale, _coinScale, Time.deltaTime * 15);

		// Escape, which is also the Android back button, returns to the previous panel.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			DUIPanel.ShowPrevious();
		}
	}

}
