// Stand-in for the Chartboost SDK (not the SDK's code; written from the game's calls).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class CBLocation
	{
		string name;

		CBLocation(string name)
		{
			this.name = name;
		}

		public static CBLocation locationFromName(string name)
		{
			return new CBLocation(name);
		}

		public override string ToString()
		{
			return name;
		}
	}

	public enum CBImpressionError
	{
		Internal,
		NoAdFound
	}

	public static class Chartboost
	{
		static Action<bool> initializeHandlers;
		static bool initialized;
		static GameObject sdkObject;
		static HashSet<string> interstitials = new HashSet<string>();
		static HashSet<string> rewardedVideos = new HashSet<string>();

		// Chartboost's own scene object initializes on its first frame; here each listener hears
		// didInitialize(true) on the frame after it subscribes.
		public static event Action<bool> didInitialize
		{
			add
			{
				if (sdkObject == null)
				{
					Start();
				}
				initializeHandlers += value;
				EngineHost.Later(() =>
				{
					if (initializeHandlers != null && Array.IndexOf(initializeHandlers.GetInvocationList(), value) >= 0)
					{
						initialized = true;
						value(true);
					}
				});
			}
			remove
			{
				initializeHandlers -= value;
			}
		}
		// The SDK's own scene object; when it is gone (a new game), the SDK starts fresh.
		static void Start()
		{
			sdkObject = new GameObject("Chartboost");
			UnityEngine.Object.DontDestroyOnLoad(sdkObject);
			initializeHandlers = null;
			initialized = false;
			interstitials.Clear();
			rewardedVideos.Clear();
			didCacheInterstitial = null;
			didFailToLoadInterstitial = null;
			didDisplayInterstitial = null;
			didCloseInterstitial = null;
			didCacheRewardedVideo = null;
			didFailToLoadRewardedVideo = null;
			didDisplayRewardedVideo = null;
			didCompleteRewardedVideo = null;
			didCloseRewardedVideo = null;
		}

		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDisplayInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Action<CBLocation> didDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;

		/// <summary>
		/// Ignores its argument: a shown ad is never cached again here, while the real SDK with
		/// auto-caching on fetches a new one after each show.
		/// </summary>
		public static void setAutoCacheAds(bool autoCacheAds)
		{
		}

		/// <summary>
		/// Caching succeeds on the next frame whenever initialization has happened, with no network
		/// request or fill check such as the real SDK makes.
		/// </summary>
		public static void cacheInterstitial(CBLocation location)
		{
			EngineHost.Later(() =>
			{
				if (initialized)
				{
					interstitials.Add(location.ToString());
					didCacheInterstitial?.Invoke(location);
				}
				else
				{
					didFailToLoadInterstitial?.Invoke(location, CBImpressionError.Internal);
				}
			});
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			EngineHost.Later(() =>
			{
				if (initialized)
				{
					rewardedVideos.Add(location.ToString());
					didCacheRewardedVideo?.Invoke(location);
				}
				else
				{
					didFailToLoadRewardedVideo?.Invoke(location, CBImpressionError.Internal);
				}
			});
		}

		public static bool hasInterstitial(CBLocation location)
		{
			return interstitials.Contains(location.ToString());
		}

		public static bool hasRewardedVideo(CBLocation location)
		{
			return rewardedVideos.Contains(location.ToString());
		}

		public static void showInterstitial(CBLocation location)
		{
			if (!interstitials.Remove(location.ToString()))
			{
				return;
			}
			EngineHost.Later(() =>
			{
				Debug.Log("Chartboost interstitial opened: " + location);
				didDisplayInterstitial?.Invoke(location);
				EngineHost.Later(() =>
				{
					Debug.Log("Chartboost interstitial closed: " + location);
					didCloseInterstitial?.Invoke(location);
				});
			});
		}

		public static void showRewardedVideo(CBLocation location)
		{
			if (!rewardedVideos.Remove(location.ToString()))
			{
				return;
			}
			EngineHost.Later(() =>
			{
				Debug.Log("Chartboost rewarded video opened: " + location);
				didDisplayRewardedVideo?.Invoke(location);
				EngineHost.Later(() =>
				{
					// The reward is always 1 here; the real SDK passes the amount configured for
					// the location.
					didCompleteRewardedVideo?.Invoke(location, 1);
					EngineHost.Later(() =>
					{
						Debug.Log("Chartboost rewarded video closed: " + location);
						didCloseRewardedVideo?.Invoke(location);
					});
				});
			});
		}
	}
}
