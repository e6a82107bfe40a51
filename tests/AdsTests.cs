using System;
using System.IO;
using System.Text.Json;
using Xunit;

/// <summary>
/// The ads test screen through the AdsTest scene, and the rules PELNODORAdManager's
/// preloading rests on. The scene's configs: every network has every placement; AdMob's
/// "Interstitial" unit is empty; Unity Ads placements are autoCached. The shipped remote config
/// orders ADMOB 1, AUDIENCENETWORK 2, APPLOVIN 3, CHARTBOOST 4, UNITYADS 5.
/// </summary>
public class AdsTests : IDisposable
{
	static readonly string shippedConfig = Firebase.RemoteConfig.FirebaseRemoteConfig.SettingsPath;

	public void Dispose()
	{
		Firebase.RemoteConfig.FirebaseRemoteConfig.SettingsPath = shippedConfig;
	}

	static PELNODORAdManager Manager
	{
		get { return PELNODORAdManager.Instance; }
	}

	static void SetUnit(AdnetworkConfig config, string placement, string unitId)
	{
		foreach (var p in config.placements)
			if (p.name == placement)
				p.unitId = unitId;
	}

	// A remote config file: each list is "NAME:priority:active,...".
	static string RemoteConfig(string inter, string reward, string banner)
	{
		string List(string spec)
		{
			var items = Array.ConvertAll(spec.Split(','), e =>
			{
				var f = e.Split(':');
				return "{\"name\":\"" + f[0] + "\",\"priority\":" + f[1] + ",\"active\":" + f[2] + "}";
			});
			return JsonSerializer.Serialize("[" + string.Join(",", items) + "]");
		}
		string path = Path.Combine(Path.GetTempPath(), "ads-tests-" + Guid.NewGuid().ToString("N") + ".json");
		File.WriteAllText(path, "{\"interstitial_priorities\":" + List(inter) + ",\"rewardvideo_priorities\":" + List(reward) + ",\"banner_priorities\":" + List(banner) + "}");
		return path;
	}

	// The config status shows, then each placement's rows fill in priority order: F for
	// the networks that failed, Y for the one that cached.
	[Fact]
	public void Preload_ShowsConfigStatusAndFillsRowsInPriorityOrder()
	{
		Harness.Start("AdsTest");
		string early = Harness.Run("wait 3", "screen");
		Assert.Contains("text Canvas/firebaseStatus: Firebase Config Loaded", early);
		Assert.Contains("text Canvas/group1/admob: 1-Admob: Y", early);
		string screen = Harness.Run("wait 4", "screen");
		Assert.Contains("text Canvas/group2/admob: 1-Admob: F", screen);
		Assert.Contains("text Canvas/group2/FAN: 2-FAN: Y", screen);
		Assert.Contains("text Canvas/group2/applovin: Applovin: ", screen);
		foreach (int group in new[] { 1, 3, 4, 5 })
			Assert.Contains("text Canvas/group" + group + "/admob: 1-Admob: Y", screen);
	}

	// The ready network shows the ad, opened and closed follow, and the placement loads
	// again.
	[Fact]
	public void Show_InterstitialAndRewardedVideo_OpenCloseAndPreloadAgain()
	{
		Harness.Start("AdsTest");
		Harness.Run("wait 7");
		string inter = Harness.Run("click Canvas/interstitial", "wait 3");
		Assert.Contains("Audience Network InterstitialAd opened: fan-interstitial", inter);
		int closed = inter.IndexOf("Interstitial ad closed at Interstitial");
		Assert.True(closed >= 0, inter);
		Assert.Contains("OnInterstitialCached : AUDIENCENETWORK, placement: Interstitial", inter.Substring(closed));

		string video = Harness.Run("click Canvas/watchVideo", "wait 3");
		Assert.Contains("AdMob rewarded video opened: admob-watch-video", video);
		Assert.Contains("AdNetwork HandleRewardBasedVideoRewarded: coins", video);
		closed = video.IndexOf("AdMob rewarded video closed: admob-watch-video");
		Assert.True(closed >= 0, video);
		Assert.Contains("OnRewardVideoCached : ADMOB, placement: Watch Video", video.Substring(closed));
	}

	// Banners at the top and bottom, hidden, destroyed, and loaded anew after destroy.
	[Fact]
	public void Banners_TopBottomHideDestroy()
	{
		Harness.Start("AdsTest");
		Harness.Run("wait 7");
		Assert.Contains("AdMob banner shown: admob-top-banner at Top", Harness.Run("click Canvas/bannerTop", "wait 1"));
		string bottom = Harness.Run("click Canvas/bannerBottom", "wait 1");
		Assert.Contains("AdMob banner shown: admob-bottom-banner at Bottom", bottom);
		Assert.DoesNotContain("admob-top-banner", bottom);
		string hide = Harness.Run("click Canvas/hideBanner");
		Assert.Contains("AdMob banner hidden: admob-top-banner at Top", hide);
		Assert.Contains("AdMob banner hidden: admob-bottom-banner at Bottom", hide);
		Assert.Contains("AdMob banner destroyed: admob-top-banner at Top", Harness.Run("click Canvas/destroyBanner"));
		string again = Harness.Run("click Canvas/bannerTop", "wait 1");
		Assert.Contains("AdMob banner shown: admob-top-banner at Top", again);
		Assert.DoesNotContain("(destroyed)", again);
		Assert.DoesNotContain("banner destroyed", again);
	}

	// The remote file reorders the networks (names in any case) and switches banners
	// off; a missing file raises the failure and preloading still starts with the defaults.
	[Fact]
	public void RemotePriorities_ReorderAndSwitchBannersOff_MissingFileFails()
	{
		Firebase.RemoteConfig.FirebaseRemoteConfig.SettingsPath = RemoteConfig(
			"chartboost:1:true,Admob:2:true,AUDIENCENETWORK:3:true,APPLOVIN:4:true,UNITYADS:5:true",
			"APPLOVIN:1:true,ADMOB:2:true,AUDIENCENETWORK:3:true,CHARTBOOST:4:true,UNITYADS:5:true",
			"ADMOB:1:false,AUDIENCENETWORK:2:true,APPLOVIN:3:false,CHARTBOOST:4:false,UNITYADS:5:false");
		Harness.Start("AdsTest");
		string screen = Harness.Run("wait 7", "screen");
		Assert.Contains("text Canvas/firebaseStatus: Firebase Config Loaded", screen);
		Assert.Contains("text Canvas/group2/chartboost: 1-CB: Y", screen);
		Assert.Contains("text Canvas/group2/admob: Admob: ", screen);
		Assert.Contains("text Canvas/group4/applovin: 1-Applovin: Y", screen);
		// A network switched off is skipped; one click shows the next.
		string banners = Harness.Run("click Canvas/bannerTop", "wait 1.5");
		Assert.Contains("Audience Network banner shown: fan-top-banner at y 0", banners);
		Assert.DoesNotContain("AdMob banner shown", banners);
		Assert.Contains("fan-bottom-banner at y 1870", Harness.Run("click Canvas/bannerBottom", "wait 1.5"));

		Firebase.RemoteConfig.FirebaseRemoteConfig.SettingsPath = Path.Combine(Path.GetTempPath(), "no-such-remote-config.json");
		Harness.Start("AdsTest");
		screen = Harness.Run("wait 7", "screen");
		Assert.Contains("Firebase RemoteConfig Failure", screen);
		Assert.Contains("text Canvas/firebaseStatus: Firebase Config Failed", screen);
		Assert.Contains("text Canvas/group1/chartboost: 2-CB: Y", screen);
	}

	// Ascending priority order and fallback: networks are tried from the lowest number up, a
	// failure moves to the next, the first that caches ends the walk; an autoCached unit that
	// is not ready is skipped without a try.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void Preload_FallsBackInAscendingOrder_SkipsAutoCachedNotReady(bool unityFirst)
	{
		string order = "UNITYADS:0:true,ADMOB:1:true,AUDIENCENETWORK:2:true,APPLOVIN:3:true,CHARTBOOST:4:true";
		if (unityFirst)
			Firebase.RemoteConfig.FirebaseRemoteConfig.SettingsPath = RemoteConfig(order, order, order);
		Harness.Start("AdsTest");
		SetUnit(Manager.admobAdConfig, "Bootup Interstitial", "");
		SetUnit(Manager.audienceNetworkAdConfig, "Bootup Interstitial", "");
		SetUnit(Manager.unityAdConfig, "Bootup Interstitial", "");
		string screen = Harness.Run("wait 3", "screen");
		Assert.Contains("text Canvas/group1/admob: 1-Admob: F", screen);
		Assert.Contains("text Canvas/group1/FAN: 2-FAN: F", screen);
		Assert.Contains("text Canvas/group1/applovin: 3-Applovin: Y", screen);
		Assert.Contains("text Canvas/group1/chartboost: CB: ", screen);
		Assert.Contains("text Canvas/group1/unityads: UNITY: ", screen);
	}

	// While a placement preloads nothing is shown and nothing queued; once loaded, a miss (no
	// network ready) returns false and queues a new preload; an unknown placement returns false.
	[Fact]
	public void Show_RefusedWhileBusy_MissQueuesPreload()
	{
		Harness.Start("AdsTest");
		foreach (var p in Manager.unityAdConfig.placements)
			p.unitId = "";
		Harness.Run("wait 1.5");
		Assert.False(Manager.ShowInterstitial("Bootup Interstitial"));
		Assert.False(Manager.ShowRewardBasedVideo("Watch Video"));
		string busy = Harness.Run("wait 6");
		Assert.DoesNotContain("ProcessRequest", busy);

		Assert.True(Manager.ShowInterstitial("Interstitial"));
		Assert.False(Manager.ShowInterstitial("Interstitial"));
		string miss = Harness.Run("wait 2");
		Assert.Contains("ProcessRequest: 1, processing: False", miss);
		Assert.Contains("OnInterstitialCached : AUDIENCENETWORK, placement: Interstitial", miss);
		Harness.Run("wait 3");
		Assert.False(Manager.ShowInterstitial("Unknown"));
	}

	// A network that lacks the placement is passed over for the next one that has it ready.
	[Fact]
	public void Show_PassesOverNetworkWithoutThePlacement()
	{
		Harness.Start("AdsTest");
		SetUnit(Manager.admobAdConfig, "Watch Video", "");
		Harness.Run("wait 7");
		foreach (var p in Manager.admobAdConfig.placements)
			p.name += " (other)";
		Assert.True(Manager.ShowInterstitial("Interstitial"));
		Harness.Run("wait 3");
		Assert.True(Manager.ShowRewardBasedVideo("Watch Video"));
	}

	// A banner request among the requests is passed over and the queue goes on.
	[Fact]
	public void Preload_PassesOverBannerRequests()
	{
		Harness.Start("AdsTest");
		Harness.Run("wait 7");
		Manager.Init(new[] { new PELNODORAdRequest(PELNODORAdManager.AdType.BANNER, "Top Banner"), new PELNODORAdRequest(PELNODORAdManager.AdType.INTERSTITIAL, "Interstitial") });
		Assert.Contains("ProcessPlacementQueue pelnodorAdRequest : Interstitial", Harness.Run("wait 1"));
	}

	// An AdMob rewarded close re-queues its placement and every other rewarded placement that no
	// network has ready.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AdmobRewardClose_RequeuesPlacementsWithNothingReady(bool otherReady)
	{
		Harness.Start("AdsTest");
		if (!otherReady)
			SetUnit(Manager.unityAdConfig, "Reward By Coins", "");
		Harness.Run("wait 7");
		string output = Harness.Run("click Canvas/watchVideo", "wait 4");
		Assert.Contains("ProcessPlacementQueue pelnodorAdRequest : Watch Video", output);
		Assert.Equal(!otherReady, output.Contains("ProcessPlacementQueue pelnodorAdRequest : Reward By Coins"));
	}
}
