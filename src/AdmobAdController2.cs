/*
 * Routes banner and interstitial requests for named placements to one Google Mobile Ads wrapper
 * per placement, built once in Init from the base controller's placement list. AdmobAdController2
 * keeps two dictionaries keyed by placement name; its public methods look up the wrapper and
 * forward to it, logging an error or returning false for an unknown name. AdmobBannerView and
 * AdmobInterstitial each own one native ad object, build it again on every cache call, and pass
 * SDK load and display events to the Unity main-thread dispatcher, which then reports back through
 * the controller. Rewarded video is left entirely to the base controller. Init must run before the
 * banner and interstitial calls, since both dictionaries are null until then.
 */
using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// Admob ad controller.
/// </summary>
public class AdmobAdController2 : AdmobAdController
{
    /// <summary>
    /// Banner wrappers keyed by placement name; null until Init runs, and only this class can
    /// replace the dictionary, though callers can read and change its entries.
    /// </summary>
    public Dictionary<string, AdmobBannerView>  bannerViewDict{get; private set;}

    /// <summary>
    /// Interstitial wrappers keyed by placement name; like bannerViewDict it is null before Init,
    /// so Release and the interstitial methods need Init to have run.
    /// </summary>
    private Dictionary<string, AdmobInterstitial> interstitialDict;

    /// <summary>
    /// Builds one banner wrapper per BANNER placement and one interstitial wrapper per INTERSTITIAL
    /// placement; no ad is requested here, loading starts only on the Cache or Show calls.
    /// </summary>
    public override void Init(AdnetworkConfig adnetworkConfig)
    {
        // The base Init runs first because the loops below read admobAdConfig, which is not
        // assigned in this class.
        base.Init(adnetworkConfig);
        bannerViewDict = new Dictionary<string, AdmobBannerView>();
        interstitialDict = new Dictionary<string, AdmobInterstitial>();

        foreach (AdnetworkPlacement placement in admobAdConfig.placements)
        {
            if(placement.adType == PELNODORAdManager.AdType.BANNER)
            {
                // Dictionary.Add throws ArgumentException on a repeated name, so two BANNER
                // placements sharing a name stop Init partway, before any interstitial is
                // registered.
                bannerViewDict.Add(placement.name, new AdmobBannerView(placement.unitId, placement.name, onBannerCached, onBannerCacheFailed, this));
            }
        }

        //Interstisial
        foreach (AdnetworkPlacement placement in admobAdConfig.placements)
        {
            if (placement.adType == PELNODORAdManager.AdType.INTERSTITIAL)
            {
                // Same rule as banners: a repeated INTERSTITIAL placement name throws here.
                interstitialDict.Add(placement.name, new AdmobInterstitial(placement, this));
            }
        }
    }

    /// <summary>
    /// Forwards with the two flags in swapped order, since AdmobBannerView.CacheBanner takes
    /// autoShow before top; an unknown name only logs an error.
    /// </summary>
    public override void CacheBanner(string placement, bool top, bool autoShow = false)
    {
        AdmobBannerView bannerView = null;
        if (bannerViewDict.ContainsKey(placement))
        {
            bannerView = bannerViewDict[placement];
            bannerView.CacheBanner(autoShow, top);
        }
        else
        {
            Debug.LogError("No such banner key exists : " + placement);
        }
    }
    
    /// <summary>
    /// Reports the position of the most recent cache request, not whether a banner is loaded or on
    /// screen; the base call's result is discarded. Example: after CacheBanner(p, true) this
    /// returns true at once, before the load finishes.
    /// </summary>
    public override bool IsBannerAtTop(string placement)
    {
        base.IsBannerAtTop(placement);
        AdmobBannerView bannerView = null;
        if (bannerViewDict.ContainsKey(placement))
        {
            bannerView = bannerViewDict[placement];
            return bannerView.top;
        }
        else
        {
            Debug.LogError("No such banner key exists : " + placement);
            return false;
        }
    }

    /// <summary>
    /// Mirror of IsBannerAtTop, except that a never-cached banner, whose top is still false, counts
    /// as at the bottom; an unknown name returns false here too, so both checks can be false
    /// together.
    /// </summary>
    public override bool IsBannerAtBottom(string placement)
    {       
        base.IsBannerAtBottom(placement);
        AdmobBannerView bannerView = null;
        if (bannerViewDict.ContainsKey(placement))
        {
            bannerView = bannerViewDict[placement];
            return !bannerView.top;
        }
        else
        {
            Debug.LogError("No such banner key exists : " + placement);
            return false;
        }   
    }

    /// <summary>
    /// Each call discards any earlier interstitial for the name and starts a fresh load; the result
    /// arrives later through OnInterstitialCached or OnInterstitialCacheFailed on the main thread.
    /// </summary>
    public override void CacheInterstitial(AdnetworkPlacement placement)
    {
        AdmobInterstitial admobInterstitialAd = null;
        if (interstitialDict.ContainsKey(placement.name))
        {
            admobInterstitialAd = interstitialDict[placement.name];
            admobInterstitialAd.CacheInterstitial();
        }
        else
        {
            Debug.LogError("No such interstitial key exists : " + placement);
        }
    }

    public override void CacheRewardedVideo(AdnetworkPlacement placement)
    {
        base.CacheRewardedVideo(placement);
    }
    
    /// <summary>
    /// An unknown name returns false without logging; loaded becomes true only in OnBannerCached
    /// and false after a failed load or DestroyBanner.
    /// </summary>
    public override bool IsBannerLoaded(string placement)
    {
        AdmobBannerView bannerView = null;
        if (bannerViewDict.ContainsKey(placement))
        {
            bannerView = bannerViewDict[placement];
            return bannerView.loaded;
        }
        else
        {
            return false;
        }
    }
    
    /// <summary>
    /// Works over a copied list of the wrappers; the dictionary entries stay, so each placement can
    /// be cached again after its native view is destroyed.
    /// </summary>
    public override void DestroyBanner()
    {
        List<AdmobBannerView> values = new List<AdmobBannerView>(bannerViewDict.Values);
        foreach (AdmobBannerView val in values)
        {
            val.DestroyBanner();
        }
    }

    /// <summary>
    /// Hides only wrappers whose bannerVisible flag is set; that flag follows ShowBanner and
    /// HideBanner calls, not what the SDK actually displays.
    /// </summary>
    public override void HideBanner()
    {
        List<AdmobBannerView> values = new List<AdmobBannerView>(bannerViewDict.Values);
        foreach (AdmobBannerView val in values)
        {
            if(val.bannerVisible)
            {
                Debug.Log("Banner AdmobAdController2: HideBanner");
                val.HideBanner();
            }
        }
    }

    /// <summary>
    /// Scans every wrapper and compares its placement property by ordinal, case-sensitive equality
    /// instead of indexing the dictionary; since Init sets each property to its key, at most one
    /// wrapper matches unless the public setter has been used.
    /// </summary>
    public override void HideBanner(string placement)
    {
        List<AdmobBannerView> values = new List<AdmobBannerView>(bannerViewDict.Values);
        foreach (AdmobBannerView val in values)
        {
            if (val.bannerVisible && val.placement.Equals(placement))
            {
                Debug.Log("Banner AdmobAdController2: HideBanner");
                val.HideBanner();
            }
        }
    }

    /// <summary>
    /// Delegates to the wrapper, which asks the SDK whether its current ad has loaded; an unknown
    /// name logs and returns false.
    /// </summary>
    public override bool IsInterstitialReady(AdnetworkPlacement adnetworkPlacement)
    {
        AdmobInterstitial admobInterstitialAd = null;
        if (interstitialDict.ContainsKey(adnetworkPlacement.name))
        {
            admobInterstitialAd = interstitialDict[adnetworkPlacement.name];
            return admobInterstitialAd.IsInterstitialReady();
        }
        else
        {
            Debug.LogError("No such interstitial key exists : " + adnetworkPlacement.name);
            return false;
        }
    }

    public override bool IsRewardVideoReady(AdnetworkPlacement adnetworkPlacement)
    {
        return base.IsRewardVideoReady(adnetworkPlacement);
    }
    
    /// <summary>
    /// An unknown name is ignored without a log; for a placement never cached the wrapper has no
    /// native view, so the call only sets bannerVisible.
    /// </summary>
    public override void ShowBanner(string placement, bool forceLoad = false)
    {
        AdmobBannerView bannerView = null;
        if (bannerViewDict.ContainsKey(placement))
        {
            bannerView = bannerViewDict[placement];
            bannerView.ShowBanner();
        }
    }

    /// <summary>
    /// Shows at once only when a banner has loaded and its last request was at the bottom;
    /// otherwise it reloads there. Example: a loaded top banner goes to CacheBanner(autoShow,
    /// false), which destroys the top view, loads a hidden bottom one and passes autoShow on to the
    /// cached callback.
    /// </summary>
    public override void ShowBannerAtBottom(string placement, bool autoShow = false)
    {
        AdmobBannerView bannerView = null;
        if (bannerViewDict.ContainsKey(placement))
        {
            bannerView = bannerViewDict[placement];
            if (bannerView.loaded && !bannerView.top)
            {
                bannerView.ShowBanner();
            }
            else
            {
                bannerView.CacheBanner(autoShow, false);
            }
        }        
    }

    /// <summary>
    /// Same choice as ShowBannerAtBottom with the positions swapped: a loaded bottom banner is
    /// replaced by a hidden top one loading anew.
    /// </summary>
    public override void ShowBannerAtTop(string placement, bool autoShow = false)
    {
        AdmobBannerView bannerView = null;
        if (bannerViewDict.ContainsKey(placement))
        {
            bannerView = bannerViewDict[placement];
            if (bannerView.loaded && bannerView.top)
            {
                bannerView.ShowBanner();
            }
            else
            {
                bannerView.CacheBanner(autoShow, true);
            }
        }
    }

    /// <summary>
    /// Takes the placement name, not the placement object used by CacheInterstitial; nothing is
    /// shown unless the wrapper's ad has finished loading.
    /// </summary>
    public override void ShowInterstitial(string placement)
    {
        AdmobInterstitial admobInterstitialAd = null;
        if (interstitialDict.ContainsKey(placement))
        {
            admobInterstitialAd = interstitialDict[placement];
            admobInterstitialAd.ShowInterstitial();
        }
        else
        {
            Debug.LogError("No such interstitial key exists : " + placement);
        }
    }

    public override void ShowRewardBasedVideo(string placement)
    {
        base.ShowRewardBasedVideo(placement);
    }

    /// <summary>
    /// Interstitials are released first, unhooking their handlers before each ad is destroyed, then
    /// every banner view is destroyed; the dictionaries keep their entries, so later cache calls
    /// rebuild the native objects.
    /// </summary>
    public override void Release()
    {
        foreach (AdmobInterstitial val in interstitialDict.Values)
        {
            val.Release();
        }
        DestroyBanner();
    }
}

/// <summary>
/// Owns at most one native banner view for a single placement and tracks three flags about it:
/// loaded from SDK load results, top from the last cache request, and bannerVisible from show and
/// hide calls.
/// </summary>
[Serializable]
public class AdmobBannerView
{
    private BannerView bannerView;
    private string adUnitId;
    public string placement { get; set; }
    /// <summary>
    /// autoShow from the latest CacheBanner call; the load callbacks read it when they run on the
    /// main thread, not when the request was sent.
    /// </summary>
    private bool autoShow;
    public bool loaded { get; set; }
    public bool top {get; set;}
    public bool bannerVisible { get; set; }

    private Action<BaseAdController, string, bool> onBannerCached;
    private Action<string, bool, bool> onBannerCacheFailed;
    /// <summary>
    /// Controller whose onBannerCached and onBannerCacheFailed delegates are invoked when a load
    /// result arrives; they are read at that moment, so a delegate assigned after Init is still
    /// used.
    /// </summary>
    private AdmobAdController2 baseAdController;

    public AdmobBannerView(string adUnitId, string placement, Action<BaseAdController, string, bool> onBannerCached,
                            Action<string, bool, bool> onBannerCacheFailed, AdmobAdController2 baseAdController)
    {
        this.adUnitId = adUnitId;
        this.placement = placement;
        this.onBannerCached = onBannerCached;
        this.onBannerCacheFailed = onBannerCacheFailed;
        this.baseAdController = baseAdController;
    }

    /// <summary>
    /// Each call replaces the native view, because a BannerView's position is fixed when it is
    /// built; the old view is destroyed first so only one native banner stays alive.
    /// </summary>
    public void CacheBanner(bool autoShow, bool top)
    {
        this.autoShow = autoShow;
        this.top = top;
        
        // Clean up banner before reusing
        if(bannerView != null)
        {
            bannerView.Destroy();
        }
        
        // Create a smart banner at the top or bottom of the screen.
        if (top)
        {
            bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        }
        else
        {
            bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        }

        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleAdLoaded;
        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;

        // Create an empty ad request.
        bannerView.LoadAd(CreateAdRequest());
        
        // Hides the new view right after the request so it stays off screen until ShowBanner; this
        // also clears bannerVisible, so the controller's HideBanner skips it.
        HideBanner();
        Debug.Log("AdmobBannerView: CacheBanner");
    }

    /// <summary>
    /// Shows the banner.
    /// </summary>
    public void ShowBanner()
    {
        Debug.Log("AdmobBannerView: ShowBanner");
        if (bannerView != null)
        {
            Debug.Log("AdmobBannerView: ShowBanner shown");
            bannerView.Show();
        }
        // bannerVisible is set even without a native view, so the flag records the request rather
        // than the display.
        bannerVisible = true;
    }

    //--------------------------------------------------
    #region CALLBACK METHODS
    //--------------------------------------------------

    private void HandleAdLoaded(object sender, EventArgs args)
    {
        Debug.Log("Admob Banner Loaded AdmobBannerView: HandleAdLoaded : " + placement + ", adUnitId: " + adUnitId);
        
        // SDK events can be raised off the Unity main thread, so the work is queued to the
        // dispatcher; the lambda reads placement and autoShow when it runs, so a CacheBanner call
        // in between supplies its newer autoShow.
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            OnBannerCached(placement, autoShow);
        });
    }

    private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("AdmobBannerView: HandleAdFailedToLoad : " + args.Message);
        
        // top is likewise read when the queued action runs, so the failure report carries the
        // position of the latest request.
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            OnBannerCacheFailed(placement, top, autoShow);
        });
    }

    /// <summary>
    /// Marks the wrapper loaded and reports to the controller's delegate, passing the controller
    /// itself as the BaseAdController argument; with a null delegate only the flag changes.
    /// </summary>
    public void OnBannerCached(string placement, bool autoShow = false)
    {
        loaded = true;
        Debug.Log("AdmobBannerView: OnBannerCached : " + loaded);
        if (baseAdController.onBannerCached != null)
        {
            baseAdController.onBannerCached(baseAdController, placement, autoShow);
        }
    }

    /// <summary>
    /// Clears loaded so IsBannerLoaded and the ShowBannerAt methods treat the placement as needing
    /// a new load, then forwards position and autoShow to the listener.
    /// </summary>
    public void OnBannerCacheFailed(string placement, bool top, bool autoShow = false)
    {
        loaded = false;
        Debug.Log("AdmobBannerView: OnBannerCacheFailed : " + loaded);
        if (baseAdController.onBannerCacheFailed != null)
        {
            baseAdController.onBannerCacheFailed(placement, top, autoShow);
        }
    }
    
//--------------------------------------------------
#endregion
//--------------------------------------------------

    public void DestroyBanner()
    {
        if(bannerView != null)
        {
            // The reference is cleared and loaded with it, so the next show loads a new view.
            bannerView.Destroy();
            bannerView = null;
        }
            
        bannerVisible = false;
        loaded = false;
    }
    
    /// <summary>
    /// Also runs on a wrapper with no native view, then only clearing bannerVisible; loaded is left
    /// as is, so a hidden banner can be shown again without reloading.
    /// </summary>
    public void HideBanner()
    {
        if(bannerView != null)
        {
            bannerView.Hide();
        }
        
        bannerVisible = false;
    }
    
    /// <summary>
    /// Creates an ad request.
    /// </summary>
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }
}

/// <summary>
/// Owns one InterstitialAd for a placement; readiness is asked of the SDK rather than kept in a
/// flag, and load, open and close events are forwarded to the controller on the main thread.
/// </summary>
[Serializable]
public class AdmobInterstitial
{
    private InterstitialAd interstitial;
    private AdnetworkPlacement placement;
    private AdmobAdController2 baseAdController;

    public AdmobInterstitial(AdnetworkPlacement placement, AdmobAdController2 baseAdController)
    {
        this.placement = placement;
        this.baseAdController = baseAdController;
    }

    /// <summary>
    /// Each call builds a new ad and request; IsInterstitialReady stays false until the SDK reports
    /// the new ad loaded.
    /// </summary>
    public void CacheInterstitial()
    {
        // Clean up interstitial ad before creating a new one.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(placement.unitId);

        // Called when an ad request has successfully loaded.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        // Called when an ad request failed to load.
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        // Called when an ad is shown.
        interstitial.OnAdOpening += HandleInterstitialOpened;
        // Called when the ad is closed.
        interstitial.OnAdClosed += HandleInterstitialClosed;
        // Called when the ad click caused the user to leave the application.
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;
        // Load the interstitial with the request.
        interstitial.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// True only when an ad object exists and the SDK reports it loaded, so it is false before the
    /// first CacheInterstitial and after Release.
    /// </summary>
    public bool IsInterstitialReady()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// This class starts no new load after a show; the next ad comes only from another
    /// CacheInterstitial call.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {            
            interstitial.Show();
        }
        else
        {
            Debug.LogError("No interstitial loaded at : " + placement.name);
        }
    }

    #region Interstitial callback handlers
  
    private void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        Debug.Log("HandleInterstitialLoaded event received " + placement.name);
        
        // Queued for the main thread, then reported with the controller's adNetwork and the
        // placement name so the listener can tell placements apart.
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            baseAdController.OnInterstitialCached(baseAdController.adNetwork, placement.name);
        });

    }

    private void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("HandleInterstitialFailedToLoad event received with message: " + placement.name);
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            baseAdController.OnInterstitialCacheFailed(baseAdController.adNetwork, placement.name);
        });
    }

    private void HandleInterstitialOpened(object sender, EventArgs args)
    {
        // Opening carries no placement; only the controller's OnInterstitialOpened is called, on
        // the main thread.
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            baseAdController.OnInterstitialOpened();
        });
    }

    private void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // Close is reported by placement name only, again through the main-thread dispatcher.
        Debug.Log("HandleInterstitialClosed event received at : " + placement.name);
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            baseAdController.OnInterstitialClosed(placement.name);
        });
    }

    private void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        // Leaving the application is only logged; nothing reaches the controller.
        Debug.Log("HandleInterstitialLeftApplication event received");
    }

    #endregion

    /// <summary>
    /// Creates the ad request.
    /// </summary>
    /// <returns>The ad request.</returns>
    private AdRequest CreateAdRequest()
    {
        return new AdRequest.Builder().Build();
    }

    public void Release()
    {
        // Release interstitials before a new one is created.
        if (interstitial != null)
        {
            // Handlers are removed before Destroy so events from this ad no longer reach the
            // controller, and the field is nulled so IsInterstitialReady returns false until
            // CacheInterstitial builds a new ad.
            interstitial.OnAdLoaded -= HandleInterstitialLoaded;
            interstitial.OnAdFailedToLoad -= HandleInterstitialFailedToLoad;
            interstitial.OnAdOpening -= HandleInterstitialOpened;
            interstitial.OnAdClosed -= HandleInterstitialClosed;
            interstitial.OnAdLeavingApplication -= HandleInterstitialLeftApplication;

            interstitial.Destroy();
            interstitial = null;
        }
    }
}
