// Stand-in for the Google Mobile Ads SDK (not the SDK's code; written from the game's calls).
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		public static void Initialize(string appId)
		{
			Debug.Log("MobileAds.Initialize: " + appId);
			// A fresh SDK: the shared rewarded ad holds no handlers and no ad.
			RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
		}
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition
	{
		Top,
		Bottom
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public interface ICustomInAppPurchase
	{
	}

	// Answers a load on the next frame: loaded when the unit id is non-empty, failed when empty.
	static class AdLoader
	{
		/// <summary>
		/// No network request is made: any non-empty ad unit id loads and an empty one fails, where
		/// the real SDK asks the server and can fail for lack of fill.
		/// </summary>
		public static void Load(string adUnitId, Func<bool> alive, Action loaded, Action<AdFailedToLoadEventArgs> failed)
		{
			EngineHost.Later(() =>
			{
				if (!alive())
				{
					return;
				}
				if (!string.IsNullOrEmpty(adUnitId))
				{
					loaded();
				}
				else
				{
					failed(new AdFailedToLoadEventArgs { Message = "No fill: empty ad unit id" });
				}
			});
		}
	}

	public class InterstitialAd
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		string adUnitId;
		bool loaded;
		bool destroyed;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			AdLoader.Load(adUnitId, () => !destroyed,
				() => { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); },
				args => { loaded = false; OnAdFailedToLoad?.Invoke(this, args); });
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		public void Show()
		{
			if (!loaded || destroyed)
			{
				return;
			}
			loaded = false;
			EngineHost.Later(() =>
			{
				Debug.Log("AdMob interstitial opened: " + adUnitId);
				OnAdOpening?.Invoke(this, EventArgs.Empty);
				EngineHost.Later(() =>
				{
					Debug.Log("AdMob interstitial closed: " + adUnitId);
					OnAdClosed?.Invoke(this, EventArgs.Empty);
				});
			});
		}

		public void Destroy()
		{
			destroyed = true;
			loaded = false;
		}
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		bool loaded;
		string adUnitId;

		internal RewardBasedVideoAd()
		{
		}

		public void LoadAd(AdRequest request, string adUnitId)
		{
			this.adUnitId = adUnitId;
			AdLoader.Load(adUnitId, () => Instance == this,
				() => { loaded = true; OnAdLoaded?.Invoke(this, EventArgs.Empty); },
				args => { loaded = false; OnAdFailedToLoad?.Invoke(this, args); });
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		// Opening and started, then the reward, then closed, on successive frames.
		public void Show()
		{
			if (!loaded)
			{
				return;
			}
			loaded = false;
			EngineHost.Later(() =>
			{
				Debug.Log("AdMob rewarded video opened: " + adUnitId);
				OnAdOpening?.Invoke(this, EventArgs.Empty);
				OnAdStarted?.Invoke(this, EventArgs.Empty);
				EngineHost.Later(() =>
				{
					// The reward type and amount are fixed here; the real SDK reports the ones set
					// for the ad unit.
					OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
					EngineHost.Later(() =>
					{
						Debug.Log("AdMob rewarded video closed: " + adUnitId);
						OnAdClosed?.Invoke(this, EventArgs.Empty);
					});
				});
			});
		}
	}

	public class BannerView
	{
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		string adUnitId;
		AdPosition position;
		bool destroyed;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
			this.position = position;
		}

		public void LoadAd(AdRequest request)
		{
			AdLoader.Load(adUnitId, () => !destroyed,
				() => OnAdLoaded?.Invoke(this, EventArgs.Empty),
				args => OnAdFailedToLoad?.Invoke(this, args));
		}

		/// <summary>
		/// Only logs; no banner is drawn, unlike the real SDK.
		/// </summary>
		public void Show()
		{
			Debug.Log("AdMob banner shown: " + adUnitId + " at " + position + (destroyed ? " (destroyed)" : ""));
		}

		public void Hide()
		{
			Debug.Log("AdMob banner hidden: " + adUnitId + " at " + position + (destroyed ? " (destroyed)" : ""));
		}

		public void Destroy()
		{
			Debug.Log("AdMob banner destroyed: " + adUnitId + " at " + position);
			destroyed = true;
		}
	}
}
