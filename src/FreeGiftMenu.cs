using DUI;
using UnityEngine.UI;

/// <summary>
/// Shown while the gift animation adds its coins; back returns to the start screen.
/// </summary>
public class FreeGiftMenu : DUIPanel
{
	public Button backButton;

	public void Init()
	{
		backButton.onClick.AddListener(Back);
		SetLabel(backButton, "BACK");
		Hide(false);
	}

	public override void Back()
	{
		Hide();
		Game.UI.SetBackgroundGradient(1f);
		Game.UI.startScreen.Show();
	}
}
