using System.Collections;
using UnityEngine;

/// <summary>
/// One heart object per life, left to right; heart n stands for the n-th life.
/// </summary>
public class Lifebar : MonoBehaviour
{
	public GameObject[] hearts;

	public void Init()
	{
		SetLifes(0);
	}

	/// <summary>
	/// Shows the first count hearts and stops a flickering heart.
	/// </summary>
	public void SetLifes(int count)
	{
		StopAllCoroutines();
		for (int i = 0; i < hearts.Length; i++)
			hearts[i].SetActive(i < count);
	}

	/// <summary>
	/// The 1-based heart being lost blinks count times, rate seconds apart, then stays hidden.
	/// </summary>
	public void StartFlickeringHeart(int heartNumber, int count, float rate)
	{
		StartCoroutine(FlickeringHeart(hearts[heartNumber - 1], count, rate));
	}

	IEnumerator FlickeringHeart(GameObject heart, int count, float rate)
	{
		for (int i = 0; i < count; i++)
		{
			heart.SetActive(!heart.activeSelf);
			yield return new WaitForSeconds(rate);
		}
		heart.SetActive(false);
	}
}
