using System;

/// <summary>
/// Everything that survives a restart. Game keeps it as JSON in PlayerPrefs key "save".
/// </summary>
[Serializable]
public class SaveData
{
	public int coins;
	public int bestScore;
	public int selectedCharacter;
	public bool useOneTouchControls;
	public bool muteEffects;
	public bool muteSound;
	public float totalTimerSurvived;
	public Character.Data[] characters = new Character.Data[0];
	// Day of the last launch as yyyy-MM-dd, and the consecutive days up to it (1 to 7).
	public string lastLoginDay = "";
	public int loginStreak;
}
