/*
 * Turns one typed line into input for the engine host followed by fixed 1/60 s frames, or into
 * printed state. Run strips a # comment, splits on blanks and dispatches on the first word. Input
 * commands set state through EngineHost and then step frames so the game sees it. Query commands
 * read the live objects through Find, PathOf and PrintScreen.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's typed commands: each one feeds device input to the engine stand-in and runs frames,
/// or prints what the screen shows. One command a line; # starts a comment.
/// </summary>
public static class Commands
{
	public const float FrameTime = 1f / 60f;

	public static void Run(string line, TextWriter output)
	{
		int hash = line.IndexOf('#');
		if (hash >= 0)
			line = line.Substring(0, hash);
		string[] args = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (args.Length == 0)
			return;
		// Paths may hold spaces ("Main Camera/WorldUI"): they take the rest of the line.
		string path = string.Join(" ", args.Skip(1));
		switch (args[0])
		{
			case "wait":
				Wait(Number(args, 1, 1f));
				break;
			case "click":
				var target = Find(path);
				// Inactive objects are refused even though Find returns them.
				if (target == null || !target.activeInHierarchy)
				{
					output.WriteLine("no active object at " + path);
					return;
				}
				EngineHost.Click(target);
				Wait(FrameTime);
				break;
			case "tap":
				// With x and y given, the touch lands there; otherwise it lands at the screen
				// centre. Zero seconds means only a began frame and an ended frame.
				Touch(args.Length > 2 ? new Vector2(Number(args, 1, 0), Number(args, 2, 0)) : new Vector2(Screen.width / 2f, Screen.height / 2f), 0f);
				break;
			case "touch":
				Touch(new Vector2(Number(args, 1, 0), Number(args, 2, 0)), Number(args, 3, 1f));
				break;
			case "hold":
				// hold <axis> <value> <seconds> sets the axis, runs the frames and puts it back to
				// 0; hold Horizontal -1 2 runs 120 frames at -1.
				EngineHost.SetAxis(args[1], Number(args, 2, 1f));
				Wait(Number(args, 3, 1f));
				EngineHost.SetAxis(args[1], 0f);
				break;
			case "key":
				// The key name is matched ignoring case; an unknown name makes Enum.Parse throw.
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[1], true));
				Wait(FrameTime);
				break;
			case "screen":
				PrintScreen(output);
				break;
			case "find":
				var found = Find(path);
				if (found == null)
					output.WriteLine("nothing at " + path);
				else
					output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} position {1} rotation {2} active {3}",
						path, found.transform.position, found.transform.eulerAngles, found.activeInHierarchy));
				break;
			case "scene":
				EngineHost.LoadScene(args[1]);
				break;
			default:
				output.WriteLine("unknown command: " + args[0]);
				break;
		}
	}

	public static void Wait(float seconds)
	{
		// At least one frame always runs: wait 0.5 gives 30 frames, and wait 0 gives 1.
		int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
		for (int i = 0; i < frames; i++)
			EngineHost.Step(FrameTime);
	}

	// A touch begins, stays for the given seconds and ends; as in Unity, it also works the mouse button.
	static void Touch(Vector2 position, float seconds)
	{
		EngineHost.SetMouse(true, position);
		EngineHost.SetTouches(new UnityEngine.Touch { position = position, phase = TouchPhase.Began });
		EngineHost.Step(FrameTime);
		// Stationary frames come between the began and ended frames, so touch 100 200 1 runs 1 +
		// 60 + 1 = 62 frames.
		int frames = (int)Math.Round(seconds / FrameTime);
		for (int i = 0; i < frames; i++)
		{
			EngineHost.SetTouches(new UnityEngine.Touch { position = position, phase = TouchPhase.Stationary });
			EngineHost.Step(FrameTime);
		}
		EngineHost.SetMouse(false, position);
		EngineHost.SetTouches(new UnityEngine.Touch { position = position, phase = TouchPhase.Ended });
		EngineHost.Step(FrameTime);
	}

	/// <summary>The object at a path such as "Canvas/topBar/score", active or not.</summary>
	public static GameObject Find(string path)
	{
		int slash = path.IndexOf('/');
		string rootName = slash < 0 ? path : path.Substring(0, slash);
		// Roots that share the first segment's name are tried in turn, and null roots are skipped.
		// The first root whose subpath resolves wins.
		foreach (var root in EngineHost.Roots)
		{
			if (root == null || root.name != rootName)
				continue;
			if (slash < 0)
				return root.gameObject;
			var child = root.transform.Find(path.Substring(slash + 1));
			if (child != null)
				return child.gameObject;
		}
		return null;
	}

	public static string PathOf(Transform t)
	{
		// Walks up to the root, so a score label yields Canvas/topBar/score, the form Find
		// accepts.
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	static void PrintScreen(TextWriter output)
	{
		foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>())
			output.WriteLine("text " + PathOf(text.transform) + ": " + text.text.Replace("\n", "\\n"));
		foreach (var lifebar in UnityEngine.Object.FindObjectsOfType<Lifebar>())
			output.WriteLine("hearts " + lifebar.hearts.Count(h => h.activeSelf));
		foreach (var panel in UnityEngine.Object.FindObjectsOfType<DUI.DUIPanel>())
			if (!panel.hidden)
				output.WriteLine("panel " + PathOf(panel.transform));
		if (Camera.main != null)
			output.WriteLine("camera " + Camera.main.transform.position);
	}

	static float Number(string[] args, int index, float fallback)
	{
		// Parsed with the invariant culture, so 0.5 reads the same in every locale. A missing
		// argument takes the fallback, and a non-number throws.
		return args.Length > index ? float.Parse(args[index], CultureInfo.InvariantCulture) : fallback;
	}
}
