using System.Collections;
using UnityEngine;

/// <summary>
/// The free gift: its coins are counted into the balance one by one while the coin text stays
/// enlarged, then the game is saved.
/// </summary>
public class GiftAnimation : MonoBehaviour
{
	public int coins = 20;
	public float duration = 1f;

	public bool isActive { get; private set; }

	public void Open()
	{
		if (isActive)
			return;
		StartCoroutine(Opening());
	}

	IEnumerator Opening()
	{
		isActive = true;
		Game.UI.ScaleUpCoinText();
		for (int i = 0; i < coins; i++)
		{
			Game.coins++;
			yield return new WaitForSeconds(duration / coins);
		}
		isActive = false;
		Game.SaveGame();
	}
}
