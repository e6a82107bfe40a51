using DUI;
using UnityEngine.UI;

/// <summary>
/// Toggles one-touch controls, music and effects, saving each change; back returns to the screen
/// it was opened from.
/// </summary>
public class SettingsMenu : DUIPanel
{
	public Button controlsButton;

	public Button musicButton;

	public Button effectsButton;

	public Button backButton;

	public bool fromGameOverScreen;

	public void Init()
	{
		controlsButton.onClick.AddListener(ToggleControls);
		musicButton.onClick.AddListener(ToggleMusic);
		effectsButton.onClick.AddListener(ToggleEffects);
		backButton.onClick.AddListener(Back);
		SetLabel(backButton, "BACK");
		Hide(false);
	}

	public override void Show(bool animate = true)
	{
		// UIManager.OnSettingsPressed hides the start screen; the game over screen is hidden here.
		if (fromGameOverScreen)
			Game.UI.gameOverScreen.Hide(false);
		base.Show(animate);
		UpdateLabels();
	}

	public override void Back()
	{
		Hide();
		Game.UI.ShowSpaceForAds(true);
		if (fromGameOverScreen)
		{
			Game.UI.gameOverScreen.Show();
		}
		else
		{
			Game.UI.logoRect.gameObject.SetActive(true);
			Game.UI.startScreen.Show();
		}
	}

	void ToggleControls()
	{
		Game.SaveData.useOneTouchControls = !Game.SaveData.useOneTouchControls;
		Game.SaveGame();
		UpdateLabels();
	}

	void ToggleMusic()
	{
		Game.SaveData.muteSound = !Game.SaveData.muteSound;
		Game.Sound.MuteMusic(Game.SaveData.muteSound);
		Game.SaveGame();
		UpdateLabels();
	}

	void ToggleEffects()
	{
		Game.SaveData.muteEffects = !Game.SaveData.muteEffects;
		Game.Sound.MuteEffects(Game.SaveData.muteEffects);
		Game.SaveGame();
		UpdateLabels();
	}

	void UpdateLabels()
	{
		SetLabel(controlsButton, "ONE TOUCH", Game.SaveData.useOneTouchControls);
		SetLabel(musicButton, "MUSIC", !Game.SaveData.muteSound);
		SetLabel(effectsButton, "EFFECTS", !Game.SaveData.muteEffects);
	}

	/// <summary>
	/// For example "MUSIC: ON".
	/// </summary>
	static void SetLabel(Button button, string key, bool on)
	{
		button.GetComponentInChildren<Text>().text = Local.Localize(key) + ": " + Local.Localize(on ? "ON" : "OFF");
	}
}
