// Stand-in for the Unity engine: Application, Screen, Debug, Resources and their enums (not Unity's code; written from the game's calls).
using System;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
		ChineseTraditional, Unknown
	}

	public static class Application
	{
		public static bool isEditor { get { return EngineHost.Platform == "editor"; } }
		public static bool isMobilePlatform { get { return EngineHost.Platform == "android"; } }

		public static string persistentDataPath { get { return EngineHost.DataPath; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.Language; } }

		/// <summary>
		/// Only logs; Unity hands the URL to the platform to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Screen
	{
		public static int width { get { return EngineHost.ScreenWidth; } }
		public static int height { get { return EngineHost.ScreenHeight; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message != null ? message.ToString() : "Null"); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogException(Exception exception) { Log("Exception: " + exception); }
	}

	public static class Resources
	{
		/// <summary>
		/// Empty body; Unity frees unused assets here and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}
