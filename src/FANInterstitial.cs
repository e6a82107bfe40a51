/*
 * Wraps one Audience Network interstitial for a placement. CacheInterstitial disposes any previous
 * ad and loads a new one, whose load, close and failure callbacks report to the owning controller.
 * isInterstitialLoaded tracks whether Show may be called.
 */
using AudienceNetwork;
using System;
using UnityEngine;

[Serializable]
public class FANInterstitial
{
    private InterstitialAd interstitialAd;
    private AdnetworkPlacement placement;
    private AudienceNetworkAdController baseAdController;
    private bool isInterstitialLoaded;

    public FANInterstitial(AdnetworkPlacement placement, AudienceNetworkAdController baseAdController)
    {
        this.placement = placement;
        this.baseAdController = baseAdController;
    }

    /// <summary>
    /// The flag is false from here until the load callback fires, so IsInterstitialReady stays
    /// false while a request is pending.
    /// </summary>
    public void CacheInterstitial()
    {
        if (this.interstitialAd != null)
        {
            this.interstitialAd.Dispose();
            isInterstitialLoaded = false;
        }
        InterstitialAd interstitialAd = new InterstitialAd(placement.unitId);
        this.interstitialAd = interstitialAd;
        interstitialAd.Register(baseAdController.gameObject);
        interstitialAd.InterstitialAdDidLoad = delegate
        {
            Debug.Log("Interstitial ad loaded at " + placement.name);
            isInterstitialLoaded = true;
            baseAdController.OnInterstitialCached(baseAdController.adNetwork, placement.name);
        };
        interstitialAd.InterstitialAdDidClose = delegate
        {
            Debug.Log("Interstitial ad closed at " + placement.name);
            baseAdController.OnInterstitialClosed(placement.name);
        };
        interstitialAd.InterstitialAdDidFailWithError = delegate (string error)
        {
            baseAdController.OnInterstitialCacheFailed(baseAdController.adNetwork, placement.name);
        };
        interstitialAd.LoadAd();
    }

    public bool IsInterstitialReady()
    {
        return isInterstitialLoaded;
    }

    /// <summary>
    /// Clears the flag right after showing, so each loaded ad is shown at most once and
    /// CacheInterstitial must run again before the next show.
    /// </summary>
    public void ShowInterstitial()
    {
        if (isInterstitialLoaded)
        {
            interstitialAd.Show();
            isInterstitialLoaded = false;
            baseAdController.OnInterstitialOpened();
        }
    }
}
