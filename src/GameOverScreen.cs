using System.Collections;
using DUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown after a run ends: retry, settings, characters and share.
/// </summary>
public class GameOverScreen : DUIPanel
{
	public Button retryButton;

	public Button settingsButton;

	public Button charactersButton;

	public Button shareButton;

	/// <summary>
	/// Share previews the Megacool GIF of the run instead of the game over snapshot.
	/// </summary>
	public bool shareGif;

	public bool fromUIManager;

	public void Init()
	{
		retryButton.onClick.AddListener(() => Game.Retry());
		settingsButton.onClick.AddListener(() => Game.UI.OnSettingsPressed(true));
		charactersButton.onClick.AddListener(() => Game.UI.OpenSelector(true));
		shareButton.onClick.AddListener(() => Game.UI.ShowPhotoFrame(Game.UI.gameOverSnaphotSprite, Game.UI.shareMessage, shareGif));
		SetLabel(retryButton, "RETRY");
		SetLabel(settingsButton, "SETTINGS");
		SetLabel(charactersButton, "CHARACTERS");
		SetLabel(shareButton, "SHARE");
		Hide(false);
	}

	public override void Show(bool animate = true)
	{
		ClearHistory();
		base.Show(animate);
	}

	/// <summary>
	/// Shows the screen after delay seconds; UIManager.OnGameOver has set the best score text. The
	/// wait runs on UIManager, which stays active, so LoadUnderTheHood cancels it.
	/// </summary>
	public void StartAnimation(float delay)
	{
		Game.UI.StartCoroutine(ShowingAfter(delay));
	}

	IEnumerator ShowingAfter(float delay)
	{
		yield return new WaitForSeconds(delay);
		Show();
	}

	public void OnWinPrizePressed()
	{
		Hide(false);
		Game.UI.prizeMenu.Show();
	}
}
