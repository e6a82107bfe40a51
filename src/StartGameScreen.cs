/*
 * Init wires the four buttons to Game and Game.UI calls, labels them and hides the panel; Show
 * calls ClearHistory before the DUIPanel show.
 */
using DUI;
using UnityEngine.UI;

/// <summary>
/// The launch screen: play, settings, characters and the free gift.
/// </summary>
public class StartGameScreen : DUIPanel
{
	public Button playButton;

	public Button settingsButton;

	public Button charactersButton;

	public Button freeGiftButton;

	public void Init()
	{
		// A second Init would add every listener again, and one click would then run its action
		// twice.
		playButton.onClick.AddListener(() => Game.Play());
		settingsButton.onClick.AddListener(() => Game.UI.OnSettingsPressed(false));
		charactersButton.onClick.AddListener(() => Game.UI.OpenSelector());
		freeGiftButton.onClick.AddListener(() => Game.UI.ShowFreeGiftScreen());
		SetLabel(playButton, "PLAY");
		SetLabel(settingsButton, "SETTINGS");
		SetLabel(charactersButton, "CHARACTERS");
		SetLabel(freeGiftButton, "FREE GIFT");
		Hide(false);
	}

	public override void Show(bool animate = true)
	{
		ClearHistory();
		base.Show(animate);
	}
}
