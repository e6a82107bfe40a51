/*
 * Base adapter for one ad network. It has virtual cache, show, hide and readiness methods that
 * network subclasses override, and non-virtual On* methods that network wrappers call when an ad
 * loads, fails, opens or closes. The base versions only record the current placement, the banner
 * position and the autoShow flag, and report not ready. Each On* method forwards its arguments to
 * the matching public Action when one is assigned, so listeners hear about every network in the
 * same way. Init has to run first because GetAdnetworkByPlacement reads the stored config.
 */
using System;
using UnityEngine;

public class BaseAdController : MonoBehaviour
{
    public AdNetwork adNetwork;
    public int interstitialPriority;
    public int rewardVideoPriority;
    public int bannerPriority;
    protected bool rewarded;
    public bool bannerActive;
    public bool interstitialActive;
    public bool rewardActive;
    [HideInInspector]
    public bool bannerAtTop;
    protected bool autoShow = false;

    /// <summary>
    /// Passes the controller itself first, so a listener handling several networks can tell which
    /// one cached the banner.
    /// </summary>
    public Action<BaseAdController, string, bool> onBannerCached;
    public Action<string, bool, bool > onBannerCacheFailed;
    public Action<AdNetwork, string> onInterstitialCached;
    public Action<AdNetwork, string> onInterstitialCacheFailed;
    public Action onInterstitialOpened;
    public Action<string> onInterstitialClosed;
    public Action<AdNetwork, string> onRewardVideoCacheFailed;
    public Action<AdNetwork, string> onRewardVideoCached;
    public Action onRewardVideoOpened;
    public Action<AdNetwork, string, bool> onRewardVideoClosed;
    public Action onVideoOpened;
    public Action onVideoClosed;
    protected string currentInterPlacement;
    protected string currentRewardPlacement;
    public AdnetworkConfig adnetworkConfig;

    [HideInInspector]
    public bool bannerLoaded { get; set; }

    /// <summary>
    /// Stores the config whose placements list GetAdnetworkByPlacement searches.
    /// </summary>
    public virtual void Init(AdnetworkConfig adnetworkConfig) {
        this.adnetworkConfig = adnetworkConfig;
    }
    /// <summary>
    /// Records where the banner goes and whether it should appear once loaded; the base class loads
    /// nothing.
    /// </summary>
    public virtual void CacheBanner(string placement, bool top, bool autoShow)
    {
        bannerAtTop = top;
        this.autoShow = autoShow;
    }

    /// <summary>
    /// The base class never reports a banner position; only overrides can answer true.
    /// </summary>
    public virtual bool IsBannerAtTop(string placement) {
        return false;
    }

    public virtual bool IsBannerAtBottom(string placement)
    {
        return false;
    }

    /// <summary>
    /// Only remembers the placement name; loading the ad is left to overrides.
    /// </summary>
    public virtual void CacheInterstitial(AdnetworkPlacement adnetworkPlacement)
    {
        currentInterPlacement = adnetworkPlacement.name;
    }

    public virtual void CacheRewardedVideo(AdnetworkPlacement adnetworkPlacement)
    {
        currentRewardPlacement = adnetworkPlacement.name;
    }

    public virtual void ShowInterstitial(string placement)
    {
        currentInterPlacement = placement;
    }

    public virtual void ShowRewardBasedVideo(string placement)
    {
        currentRewardPlacement = placement;
    }

    public virtual void ShowBanner(string placement, bool forceLoad = false)
    {
    }

    /// <summary>
    /// Clears bannerLoaded, so IsBannerLoaded reads false until OnBannerCached sets it again.
    /// </summary>
    public virtual void ShowBannerAtTop(string placement, bool autoShow = false)
    {
        bannerLoaded = false;
        this.autoShow = autoShow;
    }

    public virtual void ShowBannerAtBottom(string placement, bool autoShow = false)
    {
        bannerLoaded = false;
        this.autoShow = autoShow;
    }
    public virtual void HideBanner()
    {
    }
    public virtual void HideBanner(string placement)
    {
    }

    public virtual void DestroyBanner()
    {
    }

    /// <summary>
    /// Clears rewarded before notifying listeners, so each video starts unrewarded.
    /// </summary>
    public void OnRewardVideoOpened()
    {
        rewarded = false;
        if (onRewardVideoOpened != null)
        {
            onRewardVideoOpened();
        }
    }

    /// <summary>
    /// Listeners get the rewarded argument as the network wrapper passed it; the field is cleared
    /// only after they have run.
    /// </summary>
    public void OnRewardVideoClosed(AdNetwork adnetwork, string placement, bool rewarded)
    {
        if (onRewardVideoClosed != null)
        {
            onRewardVideoClosed(adnetwork, placement, rewarded);
        }
        this.rewarded = false;
    }

    public void OnRewardVideoCached(AdNetwork adnetwork, string placement)
    {
        if (onRewardVideoCached != null)
        {
            onRewardVideoCached(adnetwork, placement);
        }
    }

    public void OnRewardVideCacheFailed(AdNetwork adnetwork, string placement)
    {
        if (onRewardVideoCacheFailed != null)
        {
            onRewardVideoCacheFailed(adnetwork, placement);
        }
    }

    public void OnVideoOpened()
    {
    }

    public void OnVideoClosed()
    {
    }

    /// <summary>
    /// Marks the banner loaded before the callback, so a listener that calls IsBannerLoaded from
    /// inside it already sees true.
    /// </summary>
    public void OnBannerCached(string placement, bool autoShow = false)
    {
        bannerLoaded = true;
        if (onBannerCached != null)
        {
            onBannerCached(this, placement, autoShow);
        }
    }

    /// <summary>
    /// Failure clears bannerLoaded and hands the requested position and autoShow back to the
    /// listener, which can reuse them.
    /// </summary>
    public void OnBannerCacheFailed(string placement, bool top, bool autoShow = false)
    {
        Debug.Log("Banner Failed to Load : " + adNetwork.ToString());
        bannerLoaded = false;
        if (onBannerCacheFailed != null)
        {
            onBannerCacheFailed(placement, top, autoShow);
        }
    }

    public void OnInterstitialOpened()
    {
        if (onInterstitialOpened != null)
        {
            onInterstitialOpened();
        }
    }

    public void OnInterstitialClosed(string placement)
    {
        if (onInterstitialClosed != null)
        {
            onInterstitialClosed(placement);
        }
    }

    public void OnInterstitialCached(AdNetwork adnetwork, string placement)
    {
        if (onInterstitialCached != null)
        {
            onInterstitialCached(adnetwork, placement);
        }
    }

    public void OnInterstitialCacheFailed(AdNetwork adnetwork, string placement)
    {
        if (onInterstitialCacheFailed != null)
        {
            onInterstitialCacheFailed(adnetwork, placement);
        }
    }

    /// <summary>
    /// Readiness is always false here; a network reports ready only through its own override.
    /// </summary>
    public virtual bool IsInterstitialReady(AdnetworkPlacement adnetworkPlacement)
    {
        return false;
    }

    public virtual bool IsRewardVideoReady(AdnetworkPlacement adnetworkPlacement)
    {
        return false;
    }

    /// <summary>
    /// Unlike the other readiness checks, the base banner check returns the bannerLoaded flag that
    /// the cache callbacks keep up to date.
    /// </summary>
    public virtual bool IsBannerLoaded(string placement)
    {
        return bannerLoaded;
    }

    public void DebugLog(string msg)
    {
        Debug.Log("AdsController: " + adNetwork + ", Message: " + msg);
    }

    public virtual void Release()
    {
    }

    /// <summary>
    /// Returns the first placement in the config whose ad type matches and whose name equals the
    /// given string exactly, or null when none does. For example, a reward-video request for "menu"
    /// skips an interstitial entry also named "menu".
    /// </summary>
    public AdnetworkPlacement GetAdnetworkByPlacement(string placement, PELNODORAdManager.AdType adType)
    {
        AdnetworkPlacement matchingPlacement = null;
        foreach (AdnetworkPlacement adnetworkPlacement in adnetworkConfig.placements)
        {
            if (adnetworkPlacement.adType == adType && adnetworkPlacement.name.Equals(placement))
            {
                matchingPlacement = adnetworkPlacement;
                break;
            }
        }
        return matchingPlacement;
    }
}
