using System.Collections.Generic;
using System.Reflection;
using DUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// MainScene's other parts: the daily reward, the cross promo, the localization, the world-space
/// arrows, the popup; wired as the scene would hold them.
/// </summary>
public static partial class Scenes
{
	static partial void BuildMainSceneExtras(Transform canvas)
	{
		// Daily reward: a strip of five days, the coin counter the coins fly to, the 24 h countdown.
		var reward = Rect("weeklyReward", canvas, 1080f, 1920f).gameObject.AddComponent<WeeklyReward>();
		reward.group = reward.gameObject.AddComponent<CanvasGroup>();
		reward.coinCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		reward.toggles = new GameObject[5];
		for (int i = 0; i < reward.toggles.Length; i++)
		{
			var toggle = Rect("day" + i, reward.transform);
			Label("dayText", toggle);
			Label("coinText", toggle);
			Rect("blue", toggle);
			Rect("pink", toggle);
			Rect("character", toggle);
			reward.toggles[i] = toggle.gameObject;
		}
		reward.levelText = Label("level", reward.transform);
		reward.coinTextRB = Label("coins", reward.transform);
		reward.coinIcon = Rect("icon", reward.coinTextRB.transform);
		reward.claimButton = Caption(Button("claim", reward.transform, reward.Claim), "CLAIM");
		reward.closeButton = Caption(Button("close", reward.transform, reward.Close), "CLOSE");
		reward.claimCharButton = Caption(Button("claimChar", reward.transform, () =>
		{
			reward.characterReward = true;
			reward.Claim();
		}), "CLAIM");
		reward.timers = Rect("timers", reward.transform).gameObject;
		reward.hours = Label("hours", reward.timers.transform);
		reward.mins = Label("mins", reward.timers.transform);
		reward.secs = Label("secs", reward.timers.transform);

		// The canvas's UI camera, switched on while the cross promo shows.
		var uiCamera = Node("UICamera", null).AddComponent<Camera>();
		uiCamera.gameObject.SetActive(false);
		canvas.GetComponent<Canvas>().worldCamera = uiCamera;

		// Cross promo: the settings loader and the NGUI panel (panel/anchor/promo, as NoClick hides
		// the promo's grandparent).
		var promoRoot = Node("CrossPromo", null, typeof(Data_CrossPromo));
		var crossPromo = promoRoot.AddComponent<CustomCrossPromo>();
		var promo = Node("promo", Node("anchor", Node("panel", promoRoot.transform).transform).transform);
		crossPromo.croospromoTweenAlpha = promo.AddComponent<TweenAlpha>();
		crossPromo.promoTexture = Node("image", promo.transform).AddComponent<UITexture>();
		Caption(Button("yes", promo.transform, crossPromo.YesClick), "YES");
		Caption(Button("no", promo.transform, crossPromo.NoClick), "NO");
		promo.SetActive(false);

		Node("CustomLocalization", null, typeof(CustomLocalization));

		// World-space arrows at the camera's side edges; holding one turns the board between them.
		var layout = Node("WorldUI", null).AddComponent<WUILayout>();
		var sprite = Sprite.Create(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
		var elements = new List<WUIElement>();
		foreach (var side in new[] { "arrowLeft", "arrowRight" })
		{
			var arrow = Node(side, layout.transform, typeof(BoxCollider2D)).AddComponent<WUIElement>();
			arrow.gameObject.AddComponent<SpriteRenderer>().sprite = sprite;
			arrow.anchor = side == "arrowLeft" ? TextAnchor.MiddleLeft : TextAnchor.MiddleRight;
			elements.Add(arrow);
		}
		Node("shit", layout.transform).AddComponent<SpriteRenderer>().sprite = sprite;
		Set(layout, "elements", elements);
		layout.transform.SetParent(global::UnityEngine.Camera.main.transform, false);

		// A popup, held hidden, that grows from its button and shrinks back into it.
		var popupButton = Button("popupButton", canvas);
		Caption(popupButton, "?");
		popupButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(400f, -800f);
		var popup = Rect("popup", canvas, 800f, 600f).gameObject.AddComponent<DUIPopup>();
		Set(popup, "popupOrigin", popupButton.GetComponent<RectTransform>());
		popupButton.onClick.AddListener(popup.Toggle);
		popup.gameObject.SetActive(false);
	}

	static GameObject Caption(Button button, string text)
	{
		button.GetComponentInChildren<Text>().text = text;
		return button.gameObject;
	}

	// A [SerializeField] that is not public, set as the scene file would.
	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}
}
