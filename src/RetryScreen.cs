/*
 * Panel whose retry button calls Game.Retry; Init labels it and starts hidden.
 */
using DUI;
using UnityEngine.UI;

public class RetryScreen : DUIPanel
{
	public Button retryButton;

	public void Init()
	{
		retryButton.onClick.AddListener(() => Game.Retry());
		SetLabel(retryButton, "RETRY");
		Hide(false);
	}
}
