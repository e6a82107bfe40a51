/*
 * Wraps Audience Network ads per placement on top of BaseAdController. Init builds one dictionary
 * each for banner views, interstitials and reward videos, keyed by placement name and filled from
 * the config by ad type. Every public call looks its placement up by name and forwards to that
 * per-placement object. An unknown name is logged for interstitials and reward-video readiness,
 * and ignored for banners and for showing a reward video.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudienceNetworkAdController :BaseAdController {
	string fanEndlessGameBannerId;
	string fanStoryGameBannerId;
	string fanEndlessUIBannerId;
	string fanStoryUIBannerId;
	string fanInterstitialId;
	string fanRewardVideoId;

	public AudienceNetworkAdConfig audienceNetworkAdConfig { get; private set; }

	public Dictionary<string, FANBannerView> bannerViewDict { get; private set; }

	public bool bannerVisible = false;

	Dictionary<string, FANInterstitial> interstitialDict;
	Dictionary<string, FANRewardVideo> rewardVideoDict;

	public override void Init(AdnetworkConfig adnetworkConfig) {
		base.Init (adnetworkConfig);
		bannerViewDict = new Dictionary<string, FANBannerView> ();
		interstitialDict = new Dictionary<string, FANInterstitial> ();
		rewardVideoDict = new Dictionary<string, FANRewardVideo> ();
		audienceNetworkAdConfig = (AudienceNetworkAdConfig) adnetworkConfig;
		foreach (AdnetworkPlacement adnetworkPlacement in audienceNetworkAdConfig.placements) {
			if (adnetworkPlacement.adType == PELNODORAdManager.AdType.BANNER) {
				// Each banner view is given the base class's onBannerCached and
				// onBannerCacheFailed callbacks and this controller.
				FANBannerView bannerView = new FANBannerView (adnetworkPlacement.unitId, adnetworkPlacement.name, onBannerCached, onBannerCacheFailed, this);
				bannerViewDict.Add (adnetworkPlacement.name, bannerView);
			}
		}
		// Three passes over the same placements, each keeping one ad type. A placement name
		// repeated within a type throws ArgumentException from Add.
		foreach (AdnetworkPlacement adnetworkPlacement in audienceNetworkAdConfig.placements) {
			if (adnetworkPlacement.adType == PELNODORAdManager.AdType.INTERSTITIAL) {
				FANInterstitial fanInterstitial = new FANInterstitial (adnetworkPlacement, this);
				interstitialDict.Add (adnetworkPlacement.name, fanInterstitial);
			}
		}
		foreach (AdnetworkPlacement adnetworkPlacement in audienceNetworkAdConfig.placements) {
			if (adnetworkPlacement.adType == PELNODORAdManager.AdType.REWARD_VIDEO) {
				FANRewardVideo fanRewardVideo = new FANRewardVideo (adnetworkPlacement, this);
				rewardVideoDict.Add (adnetworkPlacement.name, fanRewardVideo);
			}
		}
	}

	public override void CacheBanner (string placement, bool top, bool autoShow) {
		FANBannerView fanBannerView = null;
		if (bannerViewDict.ContainsKey (placement)) {
			fanBannerView = bannerViewDict [placement];
			fanBannerView.CacheBanner (autoShow, top);
		}
	}

	public override void DestroyBanner () {
		// Iterates over a copy of the values, so changes to bannerViewDict made during the loop
		// cannot break the enumeration.
		List<FANBannerView> listOfValues = new List<FANBannerView> (bannerViewDict.Values);
		foreach (FANBannerView fanBannerView in listOfValues) {
			fanBannerView.DestroyBanner ();
		}
	}

	public override void HideBanner () {
		List<FANBannerView> listOfValues = new List<FANBannerView> (bannerViewDict.Values);
		foreach (FANBannerView fanBannerView in listOfValues) {
			// Only views that report themselves visible are hidden.
			if (fanBannerView.bannerVisible) {
				Debug.Log ("Banner AudienceNetworkController: HideBanner");
				fanBannerView.HideBanner ();
			}
		}
	}

	/// <summary>
	/// Hides only the visible view whose own placement name equals the argument.
	/// </summary>
	public override void HideBanner (string placement) {
		List<FANBannerView> listOfValues = new List<FANBannerView> (bannerViewDict.Values);
		foreach (FANBannerView fanBannerView in listOfValues) {
			if (fanBannerView.bannerVisible && fanBannerView.placement.Equals (placement)) {
				Debug.Log ("Banner AudienceNetworkController: HideBanner");
				fanBannerView.HideBanner ();
			}
		}
	}

	public override void ShowBanner (string placement, bool forceLoad = false) {
		FANBannerView fanBannerView = null;
		if (bannerViewDict.ContainsKey (placement)) {
			fanBannerView = bannerViewDict [placement];
			fanBannerView.ShowBanner (placement, forceLoad);
		}
	}

	public override void ShowBannerAtBottom (string placement, bool autoShow = false) {
		FANBannerView fanBannerView = null;
		if (bannerViewDict.ContainsKey (placement)) {
			fanBannerView = bannerViewDict [placement];
			// Reuses a loaded banner only when it already sits at the bottom, passing autoShow as
			// forceLoad. A top or unloaded banner is re-cached at the bottom instead.
			if (fanBannerView.loaded && !fanBannerView.top) {
				fanBannerView.ShowBanner (placement, autoShow);
			} else {
				fanBannerView.CacheBanner (autoShow, false);
			}
		}
	}

	public override void ShowBannerAtTop (string placement, bool autoShow = false) {
		FANBannerView fanBannerView = null;
		if (bannerViewDict.ContainsKey (placement)) {
			fanBannerView = bannerViewDict [placement];
			if (fanBannerView.loaded && fanBannerView.top) {
				// Unlike the bottom variant, this always passes true here, whatever autoShow is.
				fanBannerView.ShowBanner (placement, true);
			} else {
				fanBannerView.CacheBanner (autoShow, true);
			}
		}
	}

	/// <summary>
	/// An unknown placement returns false here and in IsBannerAtBottom, so it counts as neither top
	/// nor bottom.
	/// </summary>
	public override bool IsBannerAtTop (string placement) {
		base.IsBannerAtTop (placement);
		FANBannerView fanBannerView = null;
		if (bannerViewDict.ContainsKey (placement)) {
			fanBannerView = bannerViewDict [placement];
			return fanBannerView.top;
		}
		return false;
	}

	public override bool IsBannerAtBottom (string placement) {
		base.IsBannerAtBottom (placement);
		FANBannerView fanBannerView = null;
		if (bannerViewDict.ContainsKey (placement)) {
			fanBannerView = bannerViewDict [placement];
			return !fanBannerView.top;
		}
		return false;
	}

	public override void CacheInterstitial (AdnetworkPlacement placement) {
		FANInterstitial fanInterstitial = null;
		if (interstitialDict.ContainsKey (placement.name)) {
			fanInterstitial = interstitialDict [placement.name];
			fanInterstitial.CacheInterstitial ();
		} else {
			// Logs the placement object itself, not its name as the readiness checks do.
			Debug.LogError ("No such interstitial key exists : " + placement);
		}
	}

	public override void CacheRewardedVideo (AdnetworkPlacement placement) {
		FANRewardVideo fanRewardVideo = null;
		if (rewardVideoDict.ContainsKey (placement.name)) {
			fanRewardVideo = rewardVideoDict [placement.name];
			fanRewardVideo.CacheRewardedVideo ();
		} else {
			Debug.LogError ("No such reward video key exists : " + placement);
		}
	}

	/// <summary>
	/// Returns false for an unknown placement rather than throwing.
	/// </summary>
	public override bool IsBannerLoaded (string placement) {
		FANBannerView fanBannerView = null;
		if (bannerViewDict.ContainsKey (placement)) {
			fanBannerView = bannerViewDict [placement];
			return fanBannerView.loaded;
		}
		return false;
	}

	/// <summary>
	/// Returns false for an unknown placement after logging, so callers can treat it as not ready.
	/// </summary>
	public override bool IsInterstitialReady (AdnetworkPlacement adnetworkPlacement) {
		FANInterstitial fanInterstitial = null;
		if (interstitialDict.ContainsKey (adnetworkPlacement.name)) {
			fanInterstitial = interstitialDict [adnetworkPlacement.name];
			return fanInterstitial.IsInterstitialReady ();
		} else {
			Debug.LogError ("No such interstitial key exists : " + adnetworkPlacement.name);
		}
		return false;
	}

	public override bool IsRewardVideoReady (AdnetworkPlacement adnetworkPlacement) {
		FANRewardVideo fanRewardVideo = null;
		if (rewardVideoDict.ContainsKey (adnetworkPlacement.name)) {
			fanRewardVideo = rewardVideoDict [adnetworkPlacement.name];
			return fanRewardVideo.IsRewardVideoReady ();
		} else {
			Debug.LogError ("No such interstitial key exists : " + adnetworkPlacement.name);
		}
		return false;
	}

	public override void ShowInterstitial (string placement) {
		FANInterstitial fanInterstitial = null;
		if (interstitialDict.ContainsKey (placement)) {
			fanInterstitial = interstitialDict [placement];
			fanInterstitial.ShowInterstitial ();
		} else {
			Debug.LogError ("No such interstitial key exists : " + placement);
		}
	}

	/// <summary>
	/// An unknown placement is ignored without logging, unlike ShowInterstitial.
	/// </summary>
	public override void ShowRewardBasedVideo (string placement) {
		FANRewardVideo fanRewardVideo = null;
		if (rewardVideoDict.ContainsKey (placement)) {
			fanRewardVideo = rewardVideoDict [placement];
			fanRewardVideo.ShowRewardBasedVideo ();
		}
	}
}
