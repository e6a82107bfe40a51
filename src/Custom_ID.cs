using System;
using System.IO;

/// <summary>
/// Addresses the game reads its settings from.
/// </summary>
public static class Custom_ID
{
	/// <summary>
	/// The cross promo settings file shipped in the game's Data folder.
	/// </summary>
	public static string SettingPath_Android = "file://" + Path.Combine(AppContext.BaseDirectory, "Data", "SettingsCrossPromo.txt");
}
