/*
 * Registers the three scene builders with the engine host and builds the Splash scene from small
 * helpers that create named GameObjects under a parent. The helpers stack: Label and Button build
 * on Rect, which builds on Node, so each UI element gets a sized RectTransform.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code from the game's components as Unity would load them from the scene
/// files, with the wiring the scene would hold (button targets, animation events).
/// </summary>
public static partial class Scenes
{
	public static void Register()
	{
		EngineHost.RegisterScene("Splash", BuildSplash);
		EngineHost.RegisterScene("MainScene", BuildMainScene);
		EngineHost.RegisterScene("AdsTest", BuildAdsTest);
	}

	static void BuildSplash()
	{
		Camera("Main Camera");
		var splash = Node("Splash", null);
		splash.AddComponent<SplashAnim>();
		splash.AddComponent<AudioSource>().clip = Clip("splash");
		Node("Logo", splash.transform).SetActive(false);
		Label("Text", splash.transform, "Games").gameObject.SetActive(false);
		// The splash animation's event calls LoadMainScene when it ends.
		var loader = splash.AddComponent<Splash>();
		// Invoke calls LoadMainScene by name after one second of scene time.
		loader.Invoke("LoadMainScene", 1f);
	}

	public static GameObject Node(string name, Transform parent, params Type[] components)
	{
		var go = new GameObject(name);
		// A null parent leaves the object at the scene root.
		if (parent != null)
			go.transform.SetParent(parent);
		foreach (var type in components)
			go.AddComponent(type);
		return go;
	}

	public static RectTransform Rect(string name, Transform parent, float width = 100f, float height = 100f)
	{
		var rect = Node(name, parent, typeof(RectTransform)).GetComponent<RectTransform>();
		rect.sizeDelta = new Vector2(width, height);
		return rect;
	}

	public static Text Label(string name, Transform parent, string text = "")
	{
		var label = Rect(name, parent).gameObject.AddComponent<Text>();
		label.text = text;
		return label;
	}

	public static Button Button(string name, Transform parent, UnityEngine.Events.UnityAction onClick = null)
	{
		var button = Rect(name, parent).gameObject.AddComponent<Button>();
		button.gameObject.AddComponent<Image>();
		// Caption writes the button's text into this child label through
		// GetComponentInChildren<Text>.
		Label("Text", button.transform);
		if (onClick != null)
			button.onClick.AddListener(onClick);
		return button;
	}

	public static Camera Camera(string name)
	{
		var go = Node(name, null);
		// The tag lets Camera.main find this camera, which MainScene's world-space arrows are
		// parented to.
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	public static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}
}
