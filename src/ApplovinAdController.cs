/*
 * Drives the AppLovin SDK for banners, interstitials and rewarded videos on top of
 * BaseAdController. Show and cache calls go straight to the SDK, using the configured zone ids
 * when zoneActive is set. Results arrive as string events, which are reposted through
 * UnityMainThreadDispatcher and matched by substring. Interstitial loads are tied back to
 * placements by a FIFO queue, because the load events carry no placement. Rewarded video readiness
 * is a single flag shared by all reward placements.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ApplovinAdController : BaseAdController {

	private ApplovinAdConfig applovinAdConfig;
	/// <summary>
	/// Interstitial readiness is kept per placement in interAdsDict; rewardVideoLoaded is the one
	/// flag for every reward placement.
	/// </summary>
	private bool interstitialLoaded;
	private bool rewardVideoLoaded;
	private Dictionary<string, ApplovinInterstitial> interAdsDict;
	private Dictionary<string, ApplovinRewardVideo> rewardVideoDict;
	/// <summary>
	/// Holds one entry for each CacheInterstitial call still waiting for a result. Each LOADEDINTER
	/// or LOADINTERFAILED event is credited to the oldest entry.
	/// </summary>
	private Queue<ApplovinInterstitial> interCacheQueue;

	public override void Init (AdnetworkConfig adnetworkConfig) {
		base.Init (adnetworkConfig);
		this.applovinAdConfig = (ApplovinAdConfig)adnetworkConfig;
		interAdsDict = new Dictionary<string, ApplovinInterstitial> ();
		interCacheQueue = new Queue<ApplovinInterstitial> ();
		AppLovin.SetUnityAdListener (gameObject.name);
		AppLovin.InitializeSdk ();
		AdnetworkPlacement[] placements = applovinAdConfig.placements;
		foreach (AdnetworkPlacement placement in placements) {
			if (placement.adType == PELNODORAdManager.AdType.INTERSTITIAL) {
				// Only interstitial placements get an entry; a duplicate name throws
				// ArgumentException from Dictionary.Add.
				interAdsDict.Add (placement.name, new ApplovinInterstitial (placement));
			}
		}
	}

	public override void CacheBanner (string placement, bool top, bool autoShow) {
		base.CacheBanner (placement, top, autoShow);
		this.bannerLoaded = true;
	}

	public override void DestroyBanner () {
		base.DestroyBanner ();
		AppLovin.HideAd ();
		this.bannerLoaded = false;
	}

	public override void HideBanner () {
		base.HideBanner ();
		AppLovin.HideAd ();
		this.bannerLoaded = false;
	}

	/// <summary>
	/// Hides any current ad before showing the new one; the banner position depends on bannerAtTop
	/// from the base class.
	/// </summary>
	public override void ShowBanner (string placement, bool forceLoad = false) {
		base.ShowBanner (placement, forceLoad);
		this.bannerLoaded = true;
		AppLovin.HideAd ();
		if (bannerAtTop) {
			AppLovin.ShowAd (-10000f, -40000f);
		} else {
			AppLovin.ShowAd (-10000f, -50000f);
		}
	}

	public override void ShowBannerAtBottom (string placement, bool autoShow = false) {
		base.ShowBannerAtBottom (placement, autoShow);
		AppLovin.HideAd ();
		// Marks the banner as cached first, so a following ShowBanner call finds bannerLoaded set.
		CacheBanner (placement, false, autoShow);
		if (autoShow) {
			ShowBanner (placement);
		}
	}

	public override void ShowBannerAtTop (string placement, bool autoShow = false) {
		base.ShowBannerAtTop (placement, autoShow);
		AppLovin.HideAd ();
		CacheBanner (placement, true, autoShow);
		if (autoShow) {
			ShowBanner (placement);
		}
	}

	public override void CacheInterstitial (AdnetworkPlacement placement) {
		base.CacheInterstitial (placement);
		// Indexes the dictionary directly, so a placement that Init did not register throws
		// KeyNotFoundException.
		ApplovinInterstitial applovinInterstitial = interAdsDict[placement.name];
		applovinInterstitial.loaded = false;
		// Enqueued before the preload request, so the load result that comes back is credited to
		// this placement. For example, caching "Interstitial" and then "Game Over Interstitial"
		// makes the first LOADEDINTER mark "Interstitial".
		interCacheQueue.Enqueue (applovinInterstitial);
		if (applovinAdConfig.zoneActive) {
			AppLovin.PreloadInterstitial (applovinAdConfig.interstitialZone);
		} else {
			AppLovin.PreloadInterstitial (null);
		}
	}

	public override void CacheRewardedVideo (AdnetworkPlacement placement) {
		base.CacheRewardedVideo (placement);
		if (applovinAdConfig.zoneActive) {
			AppLovin.LoadRewardedInterstitial (applovinAdConfig.rewardVideoZone);
		} else {
			AppLovin.LoadRewardedInterstitial (null);
		}
	}

	public override bool IsInterstitialReady (AdnetworkPlacement adnetworkPlacement) {
		return interAdsDict [adnetworkPlacement.name].loaded;
	}

	public override bool IsRewardVideoReady (AdnetworkPlacement adnetworkPlacement) {
		return rewardVideoLoaded;
	}

	public override void ShowInterstitial (string placement) {
		base.ShowInterstitial (placement);
		// If the placement is not loaded, nothing is shown apart from the base call.
		if (interAdsDict [placement].loaded) {
			if (applovinAdConfig.zoneActive) {
				AppLovin.ShowInterstitialForZoneId (applovinAdConfig.interstitialZone);
			} else {
				AppLovin.ShowInterstitial (placement);
			}
		}
	}

	public override void ShowRewardBasedVideo (string placement) {
		base.ShowRewardBasedVideo (placement);
		if (rewardVideoLoaded) {
			if (applovinAdConfig.zoneActive) {
				AppLovin.ShowRewardedInterstitialForZoneId (applovinAdConfig.rewardVideoZone);
			} else {
				AppLovin.ShowRewardedInterstitial (placement);
			}
		}
	}

	// Gets called when ad event happens
	void onAppLovinEventReceived (string ev) {
		UnityEngine.Debug.Log ("onAppLovinEventReceived ev: " + ev + ", currentInterPlacement: " + currentInterPlacement);
		// Handling is deferred through the dispatcher's queue instead of running inside the SDK
		// callback.
		UnityMainThreadDispatcher.Instance().Enqueue (() => {
			onAppLovinEventReceivedOnMainThread (ev);
		});
	}

	void onAppLovinEventReceivedOnMainThread (string ev) {
		UnityEngine.Debug.Log ("onAppLovinEventReceivedOnMainThread ev: " + ev + ", currentInterPlacement: " + currentInterPlacement);
		// Checks use substring matching, so branch order decides which branch takes an event whose
		// text contains several keys. Only LOADINTERFAILED is compared exactly.
		if (ev.Contains ("DISPLAYEDINTER")) {
			OnInterstitialOpened ();
		} else if (ev.Contains ("HIDDENINTER")) {
			// Relies on currentInterPlacement from the base class naming a key in interAdsDict.
			interAdsDict [currentInterPlacement].loaded = false;
			OnInterstitialClosed (currentInterPlacement);
		} else if (ev.Contains ("LOADEDINTER")) {
			if (interCacheQueue.Count > 0) {
				ApplovinInterstitial ai = interCacheQueue.Dequeue ();
				ai.loaded = true;
				OnInterstitialCached (adNetwork, ai.adnetworkPlacement.name);
			}
		} else if (string.Equals(ev, "LOADINTERFAILED")) {
			if (interCacheQueue.Count > 0) {
				ApplovinInterstitial ai = interCacheQueue.Dequeue ();
				ai.loaded = false;
				OnInterstitialCacheFailed (adNetwork, ai.adnetworkPlacement.name);
			}
		} else if (ev.Contains ("DISPLAYEDREWARDED")) {
			//Do Nothing
		} else if (ev.Contains ("REWARDAPPROVEDINFO")) {
			// Kept until HIDDENREWARDED, where it is passed on with the close event.
			rewarded = true;
			Debug.Log ("Applovin REWARDAPPROVEDINFO rewarded : " + rewarded);
		} else if (ev.Contains ("LOADEDREWARDED")) {
			Debug.Log ("Applovin Reward Loaded");
			rewardVideoLoaded = true;
			OnRewardVideoCached (adNetwork, currentRewardPlacement);
		} else if (ev.Contains ("LOADREWARDEDFAILED")) {
			Debug.Log ("Applovin Reward Failed");
			rewardVideoLoaded = false;
			OnRewardVideCacheFailed (adNetwork, currentRewardPlacement);
		} else if (ev.Contains ("HIDDENREWARDED")) {
			rewardVideoLoaded = false;
			Debug.Log ("Applovin HIDDENREWARDED rewarded : " + rewarded);
			OnRewardVideoClosed (adNetwork, currentRewardPlacement, rewarded);
		} else if (ev.Contains ("LOADEDBANNER")) {
			Debug.Log ("Applovin banner loaded");
			// Uses the same coordinates as ShowBanner for the current bannerAtTop, so a late load
			// ends up where ShowBanner put it.
			AppLovin.SetAdPosition (-10000f, bannerAtTop ? -40000f : -50000f);
		} else if (ev.Contains ("LOADBANNERFAILED")) {
			Debug.Log ("Applovin banner failed");
		}
	}
}

[System.Serializable]
public class ApplovinInterstitial {
	public bool loaded;
	public AdnetworkPlacement adnetworkPlacement;

	public ApplovinInterstitial (AdnetworkPlacement adnetworkPlacement) {
		this.adnetworkPlacement = adnetworkPlacement;
	}
}

[System.Serializable]
public class ApplovinRewardVideo {
	public bool loaded;
	public AdnetworkPlacement adnetworkPlacement;

	public ApplovinRewardVideo (AdnetworkPlacement adnetworkPlacement) {
		this.adnetworkPlacement = adnetworkPlacement;
	}
}
