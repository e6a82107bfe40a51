/*
 * Wraps one Audience Network banner for a placement. CacheBanner creates and loads a new AdView
 * and routes its load and failure callbacks to the owning AudienceNetworkAdController, which
 * updates banner state and notifies listeners. ShowBanner either asks the controller to place the
 * banner again or shows the loaded view at the top or bottom of the screen. HideBanner and
 * DestroyBanner both dispose the view and clear the loaded and visible flags.
 */
using AudienceNetwork;
using AudienceNetwork.Utility;
using System;
using UnityEngine;

[Serializable]
public class FANBannerView
{
    private AdView adView;
    private string adUnitId;
    private bool autoShow;
    private Action<BaseAdController, string, bool> onBannerCached;
    private Action<string, bool, bool> onBannerCacheFailed;
    private AudienceNetworkAdController baseAdController;

    public FANBannerView(string adUnitId, string placement, Action<BaseAdController, string, bool> onBannerCached, Action<string, bool, bool> onBannerCacheFailed, AudienceNetworkAdController baseAdController)
    {
        this.adUnitId = adUnitId;
        this.placement = placement;
        this.onBannerCached = onBannerCached;
        this.onBannerCacheFailed = onBannerCacheFailed;
        this.baseAdController = baseAdController;
    }

    public string placement { get; set; }
    public bool loaded { get; set; }
    public bool top { get; set; }
    public bool bannerVisible { get; set; }

    public void CacheBanner(bool autoShow, bool top)
    {
        this.autoShow = autoShow;
        this.top = top;
        // Every call builds a fresh 50-high view, replaces the stored reference and registers the
        // view on the controller's GameObject.
        AdView adView = new AdView(adUnitId, AdSize.BANNER_HEIGHT_50);
        this.adView = adView;
        adView.Register(baseAdController.gameObject);
        adView.AdViewDidLoad = delegate
        {
            Debug.Log("FAN Banner Loaded : " + adUnitId + ", placement: " + placement);
            loaded = true;
            // Passes the autoShow stored by this call, so the controller can report it with the
            // cached event.
            baseAdController.OnBannerCached(placement, this.autoShow);
        };
        adView.AdViewDidFailWithError = delegate (string error)
        {
            loaded = false;
            Debug.Log("Ad view failed to load with error: " + error);
            baseAdController.OnBannerCacheFailed(placement, top, autoShow);
        };
        adView.AdViewWillLogImpression = delegate
        {
            Debug.Log("Ad view logged impression.");
        };
        adView.AdViewDidClick = delegate
        {
            Debug.Log("Ad view clicked.");
        };
        adView.LoadAd();
    }

    public void ShowBanner(string placement, bool forceLoad = false)
    {
        if (adView != null)
        {
            // forceLoad hands positioning to the controller's ShowBannerAtTop or
            // ShowBannerAtBottom with the stored position and autoShow, instead of showing the
            // existing view.
            if (forceLoad)
            {
                if (top)
                {
                    baseAdController.ShowBannerAtTop(placement, autoShow);
                }
                else
                {
                    baseAdController.ShowBannerAtBottom(placement, autoShow);
                }
            }
            else
            {
                if (top)
                {
                    adView.Show(0);
                }
                else
                {
                    // Bottom placement puts the 50-high banner's top edge 50 above the screen
                    // height reported by AdUtility; top uses zero.
                    adView.Show(AdUtility.height() - 50);
                }
                bannerVisible = true;
            }
        }
        bannerVisible = true;
    }

    public void DestroyBanner()
    {
        if (adView != null)
        {
            adView.Dispose();
        }
        bannerVisible = false;
        loaded = false;
    }

    /// <summary>
    /// Hiding disposes the native view exactly as DestroyBanner does.
    /// </summary>
    public void HideBanner()
    {
        if (adView != null)
        {
            adView.Dispose();
        }
        bannerVisible = false;
        loaded = false;
    }
}
