using System;
using System.Collections.Generic;
using UnityEngine;

public class ProceduralGround : MonoBehaviour
{
	// While true the rider can't be killed and the camera does not zoom.
	public bool teleporting;
	public int currentTheme;
	public List<Theme> themes = new List<Theme>() { new Theme() };

	public Theme GetCurrentTheme()
	{
		return themes[currentTheme];
	}

	[Serializable]
	public class Theme
	{
		public string name = "Default";
	}
}
