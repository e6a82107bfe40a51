/*
 * Connects the Chartboost SDK to the shared BaseAdController flow for interstitials and rewarded
 * videos. OnEnable subscribes handlers to the SDK's static events and OnDisable removes the same
 * set. SDK callbacks turn the CBLocation into a string and pass it on as the placement name to the
 * base-class notifications. Cache requests reach the SDK only after didInitialize has reported
 * success; until then they are reported as failed at once. A reward flag set on completion travels
 * with the close notification.
 */
using UnityEngine;
using ChartboostSDK;

public class ChartboostAdController: BaseAdController{
    private bool adInited;
    private ChartboostAdConfig chartboostAdConfig;

    // Use this for initialization
    void Start () {
        // With auto-caching off, ads load only through CacheInterstitial and CacheRewardedVideo.
        Chartboost.setAutoCacheAds(false);
    }

    override public void Init(AdnetworkConfig adnetworkConfig) {
        base.Init(adnetworkConfig);
        // The cast throws InvalidCastException if the config passed in is not a
        // ChartboostAdConfig.
        chartboostAdConfig=(ChartboostAdConfig)adnetworkConfig;
    }

    void OnEnable() {
        SetupDelegates();
    }

    void OnDisable() {
        // Each removal here must match a subscription in SetupDelegates. Otherwise the static SDK
        // events keep a reference to this object and keep calling its handlers after it is
        // disabled.
        Chartboost.didInitialize -= didInitialize;
        Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
        Chartboost.didCloseInterstitial -= didCloseInterstitial;
        Chartboost.didFailToLoadInterstitial -= didFailToLoadInterstitial;
        Chartboost.didCacheInterstitial -= didCacheInterstitial;
        Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
        Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
        Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
        Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
    }

    override public void CacheInterstitial(AdnetworkPlacement placement) {
        base.CacheInterstitial(placement);
        // adInited starts false and is set only by didInitialize, so any request made before the
        // SDK reports success fails straight away.
        if(adInited){
            Chartboost.cacheInterstitial(CBLocation.locationFromName(placement.name));
        }else{        
            // The failure goes through the same callback the SDK's own load failure uses, so
            // callers see no difference between the two.
            OnInterstitialCacheFailed(adNetwork, placement.name);
        }
    }

    override public void CacheRewardedVideo(AdnetworkPlacement placement) {
        base.CacheRewardedVideo(placement);
        if(adInited){
            Chartboost.cacheRewardedVideo(CBLocation.locationFromName(placement.name));
        }else{    
             OnRewardVideCacheFailed(adNetwork, placement.name);   
        }
    }

    override public bool IsInterstitialReady(AdnetworkPlacement placement){
        // true if an interstitial ad is available for the given location
        if (Chartboost.hasInterstitial(CBLocation.locationFromName(placement.name)))
        {
            return true;
        }
        return false;
    }

    override public bool IsRewardVideoReady(AdnetworkPlacement placement){
        // true if an rewarded video ad is available for the given location
        if (Chartboost.hasRewardedVideo(CBLocation.locationFromName(placement.name)))
        {
            return true;
        }
        return false;
    }

    override public void ShowInterstitial(string placement) {
        base.ShowInterstitial(placement);
        // If nothing is cached for this location, nothing is shown and no callback fires.
        if (Chartboost.hasInterstitial(CBLocation.locationFromName(placement)))
        {
            Chartboost.showInterstitial(CBLocation.locationFromName(placement));
        }
    }

    override public void ShowRewardBasedVideo(string placement) {
        base.ShowRewardBasedVideo(placement);
        if (Chartboost.hasRewardedVideo(CBLocation.locationFromName(placement)))
        {
            Chartboost.showRewardedVideo(CBLocation.locationFromName(placement));
        }
    }

    void SetupDelegates() {
        Chartboost.didInitialize += didInitialize;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;
        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didCacheInterstitial += didCacheInterstitial;
        Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
        Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
        Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
        Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
    }

    void didInitialize(bool status){
        this.adInited=status;
    }

    void didFailToLoadInterstitial(CBLocation location, CBImpressionError error){
        // The SDK's error detail is dropped; only the location string is reported as the
        // placement.
        OnInterstitialCacheFailed(adNetwork, location.ToString());
    }

    void didCacheInterstitial(CBLocation location){
        OnInterstitialCached(adNetwork, location.ToString());
    }

    void didDisplayInterstitial(CBLocation location){
        
        OnInterstitialOpened();
    }

    void didCloseInterstitial(CBLocation location){
        OnInterstitialClosed(location.ToString());
    }

    void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error){
        OnRewardVideCacheFailed(adNetwork, location.ToString());
    }

    void didCacheRewardedVideo(CBLocation location){
        OnRewardVideoCached(adNetwork, location.ToString());
    }

    void didDisplayRewardedVideo(CBLocation location){
        OnRewardVideoOpened();
    }

    void didCloseRewardedVideo(CBLocation location){
        // This passes whatever rewarded holds at close time; didCompleteRewardedVideo is the only
        // handler here that sets it.
        OnRewardVideoClosed(adNetwork, location.ToString(), rewarded);
    }

    void didCompleteRewardedVideo(CBLocation location, int reward){
        // The reward amount from the SDK is ignored; only the fact of completion is recorded.
        rewarded=true;
    }
}
