using DUI;
using UnityEngine.UI;

/// <summary>
/// Steps through the characters that are not hidden. An unlocked one is selected at once and the
/// rider swaps to it; a locked one is only shown. Back returns to the screen the selector was
/// opened from (UIManager.fromGameOverScreen).
/// </summary>
public class CharacterSelectorMenu : DUIPanel
{
	public Button nextButton;

	public Button previousButton;

	public Button backButton;

	/// <summary>
	/// The shown character's name, followed by the locked label when it is locked.
	/// </summary>
	public Text nameText;

	int current;

	public void Init()
	{
		nextButton.onClick.AddListener(() => Step(1));
		previousButton.onClick.AddListener(() => Step(-1));
		backButton.onClick.AddListener(Back);
		SetLabel(backButton, "BACK");
		Hide(false);
	}

	public override void Show(bool animate = true)
	{
		// The selector takes the place of the screen it was opened from.
		if (Game.UI.fromGameOverScreen)
			Game.UI.gameOverScreen.Hide(false);
		else
			Game.UI.startScreen.Hide(false);
		current = Game.SaveData.selectedCharacter;
		base.Show(animate);
		ShowCurrent();
	}

	public override void Back()
	{
		Hide();
		// Undoes what UIManager.OpenSelector changed.
		Game.UI.SetBackgroundGradient(1f);
		Game.UI.coinText.gameObject.SetActive(true);
		if (Game.UI.fromGameOverScreen)
		{
			Game.UI.gameOverScreen.Show();
		}
		else
		{
			Game.UI.ShowBars(true);
			Game.UI.logoRect.gameObject.SetActive(true);
			Game.UI.startScreen.Show();
		}
	}

	void Step(int step)
	{
		var characters = Game.DB.charachters;
		for (int i = 0; i < characters.Count; i++)
		{
			current = (current + step + characters.Count) % characters.Count;
			if (!characters[current].hidden)
				break;
		}
		Character c = characters[current];
		if (c.unlocked)
			Game.SelectCharacter(c);
		ShowCurrent();
	}

	void ShowCurrent()
	{
		Character c = Game.DB.charachters[current];
		nameText.text = c.unlocked ? c.name : c.name + " " + Local.Localize("LOCKED");
	}
}
