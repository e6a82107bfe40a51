using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: does the engine host's part. It registers the scenes, loads the first one and runs
/// frames, fed by the commands typed on standard input.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string scene = "Splash";
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
				case "--platform": EngineHost.Platform = args[++i]; break;
				case "--language": EngineHost.Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i], true); break;
				case "--data": EngineHost.DataPath = Path.GetFullPath(args[++i]); break;
				case "--remote-config": Firebase.RemoteConfig.FirebaseRemoteConfig.SettingsPath = Path.GetFullPath(args[++i]); break;
				case "--installed": EngineHost.InstalledPackages.AddRange(args[++i].Split(',')); break;
				default: scene = args[i]; break;
			}
		}
		if (EngineHost.DataPath == null)
			EngineHost.DataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "hoverboard-game");
		Directory.CreateDirectory(EngineHost.DataPath);
		// The game's shipped data (Data/...) is addressed relative to the program's folder.
		Directory.SetCurrentDirectory(AppContext.BaseDirectory);
		Scenes.Register();
		EngineHost.LoadScene(scene);
		Commands.Wait(Commands.FrameTime);
		string line;
		while ((line = Console.ReadLine()) != null)
			Commands.Run(line, Console.Out);
	}
}
