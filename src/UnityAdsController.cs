/*
 * Wraps the Unity Ads SDK behind the BaseAdController interface. Init casts the network config to
 * UnityAdConfig and starts the SDK with its game id. The show methods then find a named placement
 * in that config, check readiness by its unit id, and show it with a result callback. The
 * callbacks turn the SDK's ShowResult into the base class's close notifications, flagging a reward
 * only for a finished reward video. Init must run before any show call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAdsController : BaseAdController
{
    string rewardVideoPlacementId;
    string interstitialPlacementId;

    //AndroidAdsID
    string androidUnityAdsGameId;
    string androidUnityAdsVideoId;
    string androidUnityAdsRewardVideoId;

    //iOSAdsID
    string iOSUnityAdsGameId;
    string iOSUnityAdsVideoId;
    string iOSUnityAdsRewardVideoId;
    /// <summary>
    /// Set only by Init; the show methods iterate its placements, so calling them before Init
    /// throws a NullReferenceException.
    /// </summary>
    UnityAdConfig unityAdConfig;


    public UnityAdsController()
    {

    }
    public override void Init(AdnetworkConfig adnetworkConfig)
    {
        base.Init(adnetworkConfig);
        // Throws InvalidCastException if a config of another network type is passed in.
        unityAdConfig = (UnityAdConfig)adnetworkConfig;
        Advertisement.Initialize(unityAdConfig.gameId);
    }

    public override void CacheInterstitial(AdnetworkPlacement placement)
    {
        // Adds nothing to the base behaviour; no SDK load request is made here.
        base.CacheInterstitial(placement);

    }

    public override void CacheRewardedVideo(AdnetworkPlacement placement)
    {
        base.CacheRewardedVideo(placement);
    }

    public override bool IsInterstitialReady(AdnetworkPlacement placement)
    {
        // Readiness is judged by the placement's unit id alone, the same test the reward-video
        // check uses.
        if (Advertisement.IsReady(placement.unitId))
        {
            return true;
        }
        return false;
    }

    public override bool IsRewardVideoReady(AdnetworkPlacement placement)
    {
        if (Advertisement.IsReady(placement.unitId))
        {
            return true;
        }

        return false;
    }

    public override void ShowInterstitial(string placement)
    {
        base.ShowInterstitial(placement);
        AdnetworkPlacement interPlacement = null;
        // Takes the first interstitial placement whose name matches exactly, case included; "Menu"
        // does not match a placement named "menu", nor does a reward-video entry named "menu".
        foreach (var item in unityAdConfig.placements)
        {
            if (item.adType == PELNODORAdManager.AdType.INTERSTITIAL && item.name.Equals(placement))
            {
                interPlacement = item;
                break;
            }
        }

        // If no placement matches or the ad is not ready, nothing is shown and no callback runs,
        // so no close is reported.
        if (interPlacement != null)
        {
            if (Advertisement.IsReady(interPlacement.unitId))
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleInterstitialShowResult;
                Advertisement.Show(interPlacement.unitId, options);
            }
          
        }
    }

    public override void ShowRewardBasedVideo(string placement)
    {
        base.ShowRewardBasedVideo(placement);
        AdnetworkPlacement rVideoPlacement = null;
        // Same first-match lookup as for interstitials, restricted to reward-video entries.
        foreach (var item in unityAdConfig.placements)
        {
            if (item.adType == PELNODORAdManager.AdType.REWARD_VIDEO && item.name.Equals(placement))
            {
                rVideoPlacement = item;
                break;
            }
        }
        if (rVideoPlacement != null)
        {
            // As with interstitials, an unready ad returns silently without a close report.
            if (Advertisement.IsReady(rVideoPlacement.unitId))
            {
                ShowOptions options = new ShowOptions();
                options.resultCallback = HandleRewardShowResult;
                Advertisement.Show(rVideoPlacement.unitId, options);
            }
           
        }
    }

    /// <summary>
    /// Only Finished grants the reward; Skipped and Failed report a close with no reward.
    /// </summary>
    private void HandleRewardShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            OnRewardVideoClosed(adNetwork, currentRewardPlacement, true);

        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
            OnRewardVideoClosed(adNetwork, currentRewardPlacement, false);
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
            OnRewardVideoClosed(adNetwork, currentRewardPlacement, false);
        }
    }

    /// <summary>
    /// Finished, Skipped and Failed all count as a close.
    /// </summary>
    private void HandleInterstitialShowResult(ShowResult result)
    {
        // Every outcome closes with the placement held in currentInterPlacement; no reward flag is
        // passed.
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            OnInterstitialClosed(currentInterPlacement);
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
            OnInterstitialClosed(currentInterPlacement);
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
            OnInterstitialClosed(currentInterPlacement);
        }
    }
}
