using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host's scenes the way the program does and runs its commands, capturing what it prints.
/// </summary>
public static class Harness
{
	static StringWriter output;

	/// <summary>Loads a scene on a fresh data folder (or the last one, to try a restart).</summary>
	public static void Start(string scene, string platform = "editor", SystemLanguage language = SystemLanguage.English, bool keepData = false)
	{
		if (!keepData || EngineHost.DataPath == null)
			EngineHost.DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(EngineHost.DataPath);
		EngineHost.Platform = platform;
		EngineHost.Language = language;
		EngineHost.InstalledPackages.Clear();
		output = new StringWriter();
		Console.SetOut(output);
		EngineHost.Reset();
		Scenes.Register();
		EngineHost.LoadScene(scene);
		Commands.Wait(Commands.FrameTime);
	}

	/// <summary>Runs host commands and returns what was printed since the last call.</summary>
	public static string Run(params string[] commands)
	{
		foreach (var command in commands)
			Commands.Run(command, output);
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}
}
