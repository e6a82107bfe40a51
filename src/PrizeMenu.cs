using DUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prize: shown with freePrize, it unlocks a random locked character and names it. Share
/// slides in the prize snapshot; back returns to the screen shown before.
/// </summary>
public class PrizeMenu : DUIPanel
{
	public Button shareButton;

	public Button backButton;

	public Text prizeText;

	public bool freePrize;

	public void Init()
	{
		shareButton.onClick.AddListener(() => Game.UI.ShowPhotoFrame(Game.UI.prizeSnapshotSprite, Game.UI.shareMessage, false));
		backButton.onClick.AddListener(Back);
		SetLabel(shareButton, "SHARE");
		SetLabel(backButton, "BACK");
		Hide(false);
	}

	public override void Show(bool animate = true)
	{
		base.Show(animate);
		if (freePrize)
		{
			freePrize = false;
			var locked = Game.DB.charachters.FindAll(c => !c.unlocked && !c.hidden);
			if (locked.Count > 0)
			{
				Character c = locked[Random.Range(0, locked.Count)];
				Game.UnlockCharacter(c);
				prizeText.text = c.name;
			}
		}
	}

	public override void Back()
	{
		// WeeklyReward.RewardWithCharacter hid the top bar and the logo.
		Game.UI.topBarRect.gameObject.SetActive(true);
		base.Back();
		if (!Game.UI.startScreen.hidden)
			Game.UI.ShowLogo();
	}
}
