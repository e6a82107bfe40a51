/*
 * Wraps the Google Mobile Ads SDK behind BaseAdController so callers can load and show one
 * interstitial and the SDK's shared reward-based video. Init must run before anything else: it
 * casts the config, initializes the SDK with its app id and subscribes the reward handlers to the
 * RewardBasedVideoAd singleton. The cache methods start loads, and the SDK's load, open and close
 * events come back through the handlers below. Each handler queues its base-class notification on
 * UnityMainThreadDispatcher so it runs on Unity's main thread, passing adNetwork and the current
 * placement fields. The rewarded flag is cleared when a video starts, set when a reward arrives
 * and reported when the video closes.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

public class AdmobAdController : BaseAdController
{
    /// <summary>
    /// The single interstitial: null until the first CacheInterstitial, then replaced by every
    /// later cache call whatever the placement.
    /// </summary>
    InterstitialAd interstitial;
    /// <summary>
    /// Set to the SDK singleton in Init and null before it, so IsRewardVideoReady returns false
    /// until Init has run.
    /// </summary>
    RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// admobAdConfig
    /// </summary>
    public AdmobAdConfig admobAdConfig { get; private set; }

    /// <summary>
    /// init sdk
    /// </summary>
    public override void Init(AdnetworkConfig adnetworkConfig)
    {
        base.Init(adnetworkConfig);
        // The cast throws InvalidCastException if the config passed in is not an AdmobAdConfig.
        admobAdConfig = (AdmobAdConfig)adnetworkConfig;
        MobileAds.Initialize(admobAdConfig.appId);

        // The singleton outlives this call, so every Init adds another set of subscriptions and
        // each reward event then reaches these handlers once per Init call.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
    }

    /// <summary>
    /// create new Admob ad request
    /// </summary>
    protected AdRequest CreateAdRequest()
    {
        // A fresh request with no targeting options is built for each load.
        return new AdRequest.Builder().Build();
    }

    /// <summary>
    /// cache interstitial. Admob wiil auto cache next interstitial base on last one.
    /// </summary>
    public override void CacheInterstitial(AdnetworkPlacement placement)
    {

        base.CacheInterstitial(placement);
        if (interstitial != null)
        {
            // The previous ad is destroyed before the field is overwritten, so only one
            // interstitial is alive at a time.
            interstitial.Destroy();
        }
        // Handlers are attached before LoadAd below so that a quick load result cannot fire before
        // anything is listening.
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

        // Load an interstitial ad
        interstitial.LoadAd(CreateAdRequest());
    }

    /// <summary>
    /// cache rewarded video. Admob wiil auto cache next reward video base on last one.
    /// </summary>
    public override void CacheRewardedVideo(AdnetworkPlacement placement)
    {
        Debug.Log("AdNetwork CacheRewardedVideo Admob");
        base.CacheRewardedVideo(placement);
        // Unlike the interstitial, the same singleton is reused and the unit id goes with each
        // request; the result comes back through the handlers subscribed in Init.
        rewardBasedVideo.LoadAd(CreateAdRequest(), placement.unitId);
        Debug.Log("AdNetwork CacheRewardedVideo Admob loading...");
    }

    /// <summary>
    /// if interstitial is ready
    /// </summary>
    public override bool IsInterstitialReady(AdnetworkPlacement adnetworkPlacement)
    {
        // The placement argument is not consulted; readiness reflects the single interstitial,
        // whichever placement last cached it.
        if (interstitial != null && interstitial.IsLoaded())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// if rewarded video is ready
    /// </summary>
    public override bool IsRewardVideoReady(AdnetworkPlacement adnetworkPlacement)
    {
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// show interstitial
    /// </summary>
    public override void ShowInterstitial(string placement)
    {
        // The base is notified before the loaded check, so it runs even when nothing is shown.
        base.ShowInterstitial(placement);
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            MonoBehaviour.print("Interstitial is not ready yet");
        }
    }

    /// <summary>
    /// show reward video
    /// </summary>
    public override void ShowRewardBasedVideo(string placement)
    {
        base.ShowRewardBasedVideo(placement);
        // Shows only a fully loaded video; otherwise it just logs a message.
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            MonoBehaviour.print("Reward based video ad is not ready yet");
        }
    }

    #region Interstitial callback handlers

    private void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLoaded event received");
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            // currentInterPlacement is read when the queued action runs on the main thread, not
            // when the SDK fired the event.
            OnInterstitialCached(adNetwork, currentInterPlacement);
        });
    }

    private void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        MonoBehaviour.print(
            "HandleInterstitialFailedToLoad event received with message: "
                                 + args.Message);
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            OnInterstitialCacheFailed(adNetwork, currentInterPlacement);
        });
    }

    private void HandleInterstitialOpened(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialOpened event received");
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            OnInterstitialOpened();
        });
    }

    private void HandleInterstitialClosed(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialClosed event received");
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            // The closed interstitial is reported with whichever placement is current at dispatch
            // time.
            OnInterstitialClosed(this.currentInterPlacement);
        });
    }

    private void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        MonoBehaviour.print("HandleInterstitialLeftApplication event received");
    }

    #endregion

    #region RewardBasedVideo callback handlers


    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Debug.Log("AdNetwork HandleRewardBasedVideoLoaded: " + args.ToString());
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            OnRewardVideoCached(adNetwork, currentRewardPlacement);
        });
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("AdNetwork HandleRewardBasedVideoFailedToLoad: " + args.Message);
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            OnRewardVideCacheFailed(adNetwork, currentRewardPlacement);
        });
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            OnRewardVideoOpened();
        });
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        // Resetting at start means a video that closes without a reward event reports false on
        // close.
        this.rewarded = false;
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        Debug.Log("AdNetwork HandleRewardBasedVideoClosed: " + args.ToString());
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            // Reports whether a reward was granted, using the flag as it stands when this queued
            // action runs.
            OnRewardVideoClosed(adNetwork, currentRewardPlacement, rewarded);
        });

    }

    public  void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        Debug.Log("AdNetwork HandleRewardBasedVideoRewarded: " + args.Type);
        string type = args.Type;
        double amount = args.Amount;
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            // Only the flag is recorded; the reward is reported to the base when the video closes.
            this.rewarded = true;
        });
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    #endregion


    /// <summary>
    /// release ad
    /// </summary>
    public override void Release()
    {
        // Delegates entirely to the base; nothing specific to this SDK is released here.
        base.Release();
    }
}
