/*
 * Builds the ads test screen as a tree of named objects. It creates a dispatcher node, then the ad
 * manager with a config per network and one child controller per network, then a canvas whose
 * AdUIScript gets a firebase label, five status groups and a row of buttons. Every config gets the
 * same seven placements from AdsTestPlacements, differing only in unit id prefix, the emptied unit
 * and autoCached. The buttons pass the group titles to AdUIScript, so placement names, group
 * titles and button arguments must stay in step.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ads test screen: the ad manager with its five network controllers and their configs, the
/// status rows AdUIScript writes to (groupN/network), the remote config status and the test buttons.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// Paired by index with adsTestRows: each status label takes its name from this array and its
	/// text from the same index there, so both arrays must keep the same length and order.
	/// </summary>
	static readonly string[] adsTestNetworks = { "admob", "applovin", "FAN", "chartboost", "unityads", "vungle" };
	static readonly string[] adsTestRows = { "Admob: ", "Applovin: ", "FAN: ", "CB: ", "UNITY: ", "Vungle: " };
	/// <summary>
	/// Titles of the five status groups and, through AdsTestPlacements, the first five placement
	/// names; the buttons below pass these same strings.
	/// </summary>
	static readonly string[] adsTestGroups = { "Bootup Interstitial", "Interstitial", "Game Over Interstitial", "Watch Video", "Reward By Coins" };

	static void BuildAdsTest()
	{
		Node("UnityMainThreadDispatcher", null, typeof(UnityMainThreadDispatcher));

		var manager = Node("PELNODORAdManager", null).AddComponent<PELNODORAdManager>();
		// AdMob's "Interstitial" unit is left empty, so that placement fails there and falls back.
		manager.admobAdConfig = new AdmobAdConfig { appId = "ca-app-pub-0000000000000000~0000000000", placements = AdsTestPlacements("admob", "Interstitial", false) };
		manager.audienceNetworkAdConfig = new AudienceNetworkAdConfig { placements = AdsTestPlacements("fan", null, false) };
		manager.applovinAdConfig = new ApplovinAdConfig { sdkKey = "applovin-sdk-key", zoneActive = false, placements = AdsTestPlacements("applovin", null, false) };
		manager.chartboostAdConfig = new ChartboostAdConfig { appId = "chartboost-app", appSignature = "chartboost-signature", placements = AdsTestPlacements("chartboost", null, false) };
		// Unity is the only config here built with autoCached set, so only its placements are
		// marked for automatic caching.
		manager.unityAdConfig = new UnityAdConfig { gameId = "1234567", placements = AdsTestPlacements("unity", null, true) };
		manager.baseAdControllers = new System.Collections.Generic.List<BaseAdController>
		{
			AdsTestController<AdmobAdController2>("AdmobAdController", manager, AdNetwork.ADMOB),
			AdsTestController<AudienceNetworkAdController>("AudienceNetworkAdController", manager, AdNetwork.AUDIENCENETWORK),
			// AppLovin sends its events to this object by name.
			AdsTestController<ApplovinAdController>("ApplovinAdController", manager, AdNetwork.APPLOVIN),
			AdsTestController<ChartboostAdController>("ChartboostAdController", manager, AdNetwork.CHARTBOOST),
			AdsTestController<UnityAdsController>("UnityAdsController", manager, AdNetwork.UNITYADS),
		};

		var canvas = Rect("Canvas", null, 1080f, 1920f);
		canvas.gameObject.AddComponent<Canvas>();
		var ui = canvas.gameObject.AddComponent<AdUIScript>();
		ui.firebaseStatus = Label("firebaseStatus", canvas, "Firebase Config");
		// Groups are named group1 to group5 (g + 1). Each holds a title label and one label per
		// network name, giving paths such as group2/applovin.
		for (int g = 0; g < adsTestGroups.Length; g++)
		{
			var group = Rect("group" + (g + 1), canvas);
			Label("title", group, adsTestGroups[g]);
			for (int n = 0; n < adsTestNetworks.Length; n++)
				Label(adsTestNetworks[n], group, adsTestRows[n]);
		}
		AdsTestButton("bootupInterstitial", canvas, "Show Bootup Interstitial", () => ui.ShowInterstitial("Bootup Interstitial"));
		AdsTestButton("interstitial", canvas, "Show Interstitial", () => ui.ShowInterstitial("Interstitial"));
		AdsTestButton("gameOverInterstitial", canvas, "Show Game Over Interstitial", () => ui.ShowInterstitial("Game Over Interstitial"));
		AdsTestButton("watchVideo", canvas, "Show Watch Video", () => ui.ShowRewardVideo("Watch Video"));
		AdsTestButton("rewardByCoins", canvas, "Show Reward By Coins", () => ui.ShowRewardVideo("Reward By Coins"));
		// The preload buttons cover one placement each: Interstitial and Watch Video.
		AdsTestButton("preloadInterstitial", canvas, "Preload Interstitials", () => ui.PreloadInterstitial("Interstitial"));
		AdsTestButton("preloadVideo", canvas, "Preload Watch Video", () => ui.PreloadRewardVideo("Watch Video"));
		AdsTestButton("bannerTop", canvas, "Banner Top", ui.ShowBannerAtTop);
		AdsTestButton("bannerBottom", canvas, "Banner Bottom", ui.ShowBannerAtBottom);
		AdsTestButton("hideBanner", canvas, "Hide Banner", ui.Clear);
		// Goes to the manager singleton directly instead of through AdUIScript.
		AdsTestButton("destroyBanner", canvas, "Destroy Banner", () => PELNODORAdManager.Instance.DestroyBanner());
	}

	static void AdsTestButton(string name, Transform parent, string label, UnityEngine.Events.UnityAction onClick)
	{
		// The caption goes to the first Text found under the new button.
		Button(name, parent, onClick).GetComponentInChildren<Text>().text = label;
	}

	static T AdsTestController<T>(string name, PELNODORAdManager manager, AdNetwork network) where T : BaseAdController
	{
		// Each controller sits on its own child of the manager's object under the given name,
		// tagged with the network it serves.
		var controller = Node(name, manager.transform).AddComponent<T>();
		controller.adNetwork = network;
		return controller;
	}

	// The five placements AdUIScript preloads plus the two banners; unit ids are "<network>-<name>",
	// empty for the placement named by emptyUnit.
	static AdnetworkPlacement[] AdsTestPlacements(string network, string emptyUnit, bool autoCached)
	{
		// types and names are parallel: index i pairs a type with a name, giving three
		// interstitials, two reward videos, then two banners.
		var types = new[] { PELNODORAdManager.AdType.INTERSTITIAL, PELNODORAdManager.AdType.INTERSTITIAL, PELNODORAdManager.AdType.INTERSTITIAL,
			PELNODORAdManager.AdType.REWARD_VIDEO, PELNODORAdManager.AdType.REWARD_VIDEO, PELNODORAdManager.AdType.BANNER, PELNODORAdManager.AdType.BANNER };
		var names = new[] { adsTestGroups[0], adsTestGroups[1], adsTestGroups[2], adsTestGroups[3], adsTestGroups[4], "Top Banner", "Bottom Banner" };
		var placements = new AdnetworkPlacement[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			placements[i] = new AdnetworkPlacement
			{
				name = names[i],
				adType = types[i],
				unitId = names[i] == emptyUnit ? "" : network + "-" + names[i].Replace(' ', '-').ToLowerInvariant(),
				autoCached = autoCached,
			};
		}
		return placements;
	}
}
