/*
 * Wraps one Audience Network rewarded video for a placement. It follows the same cache, ready and
 * show cycle as the interstitial wrapper and reports load, failure, open and close to the owning
 * controller.
 */
using AudienceNetwork;
using System;
using UnityEngine;

[Serializable]
public class FANRewardVideo
{
    private RewardedVideoAd rewardedVideoAd;
    private AdnetworkPlacement placement;
    private AudienceNetworkAdController baseAdController;
    private bool isRewardVideoLoaded;

    public FANRewardVideo(AdnetworkPlacement placement, AudienceNetworkAdController baseAdController)
    {
        this.placement = placement;
        this.baseAdController = baseAdController;
    }

    public void CacheRewardedVideo()
    {
        if (this.rewardedVideoAd != null)
        {
            this.rewardedVideoAd.Dispose();
            isRewardVideoLoaded = false;
        }
        RewardedVideoAd rewardedVideoAd = new RewardedVideoAd(placement.unitId);
        this.rewardedVideoAd = rewardedVideoAd;
        rewardedVideoAd.Register(baseAdController.gameObject);
        rewardedVideoAd.RewardedVideoAdDidLoad = delegate
        {
            Debug.Log("RewardedVideo ad loaded.");
            isRewardVideoLoaded = true;
            baseAdController.OnRewardVideoCached(baseAdController.adNetwork, placement.name);
        };
        // Every close reports rewarded as true; no separate reward callback is handled here.
        rewardedVideoAd.RewardedVideoAdDidClose = delegate
        {
            Debug.Log("RewardedVideo ad closed.");
            baseAdController.OnRewardVideoClosed(baseAdController.adNetwork, placement.name, true);
        };
        // Load failures go to the controller's OnRewardVideCacheFailed, which forwards them to its
        // onRewardVideoCacheFailed listener.
        rewardedVideoAd.RewardedVideoAdDidFailWithError = delegate (string error)
        {
            Debug.Log("RewardedVideo ad Failed: " + error);
            baseAdController.OnRewardVideCacheFailed(baseAdController.adNetwork, placement.name);
        };
        rewardedVideoAd.LoadAd();
    }

    /// <summary>
    /// Shows only a loaded ad and clears the flag before OnRewardVideoOpened resets the
    /// controller's rewarded field, so the ad must be cached again before the next show.
    /// </summary>
    public void ShowRewardBasedVideo()
    {
        if (isRewardVideoLoaded)
        {
            rewardedVideoAd.Show();
            isRewardVideoLoaded = false;
            baseAdController.OnRewardVideoOpened();
        }
    }

    public bool IsRewardVideoReady()
    {
        return isRewardVideoLoaded;
    }
}
