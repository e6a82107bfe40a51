// Stand-in for the Meta Audience Network SDK (not the SDK's code; written from the game's calls).
using System;
using UnityEngine;

namespace AudienceNetwork
{
	public enum AdSize
	{
		BANNER_HEIGHT_50
	}

	// Shared by the three ad kinds: Register, a load answered on the next frame, Dispose.
	public abstract class AdBase
	{
		protected string placementId;
		protected bool loaded;
		protected bool disposed;

		protected AdBase(string placementId)
		{
			this.placementId = placementId;
		}

		public void Register(GameObject gameObject)
		{
		}

		/// <summary>
		/// Succeeds on the next frame for any non-empty placement id and fails only on an empty
		/// one; the real SDK requests the ad over the network and can fail for lack of fill.
		/// </summary>
		public void LoadAd()
		{
			EngineHost.Later(() =>
			{
				if (disposed)
				{
					return;
				}
				loaded = !string.IsNullOrEmpty(placementId);
				if (loaded)
				{
					DidLoad();
				}
				else
				{
					DidFail("No fill: empty placement id");
				}
			});
		}

		// Raises the close callback on the next frame if an ad is loaded.
		protected bool ShowAndClose()
		{
			if (!loaded || disposed)
			{
				return false;
			}
			loaded = false;
			Debug.Log("Audience Network " + GetType().Name + " opened: " + placementId);
			EngineHost.Later(() =>
			{
				Debug.Log("Audience Network " + GetType().Name + " closed: " + placementId);
				DidClose();
			});
			return true;
		}

		public virtual void Dispose()
		{
			disposed = true;
			loaded = false;
		}

		protected abstract void DidLoad();
		protected abstract void DidFail(string error);
		protected virtual void DidClose()
		{
		}
	}

	public class AdView : AdBase
	{
		public Action AdViewDidLoad;
		public Action<string> AdViewDidFailWithError;
		public Action AdViewWillLogImpression;
		public Action AdViewDidClick;

		public AdView(string placementId, AdSize size) : base(placementId)
		{
		}

		/// <summary>
		/// Only logs and reports whether an ad is loaded; no banner is drawn, unlike the real SDK.
		/// </summary>
		public bool Show(double y)
		{
			Debug.Log("Audience Network banner shown: " + placementId + " at y " + y + (disposed ? " (disposed)" : ""));
			return loaded && !disposed;
		}

		public override void Dispose()
		{
			Debug.Log("Audience Network banner removed: " + placementId);
			base.Dispose();
		}

		protected override void DidLoad()
		{
			AdViewDidLoad?.Invoke();
		}

		protected override void DidFail(string error)
		{
			AdViewDidFailWithError?.Invoke(error);
		}
	}

	public class InterstitialAd : AdBase
	{
		public Action InterstitialAdDidLoad;
		public Action InterstitialAdDidClose;
		public Action<string> InterstitialAdDidFailWithError;

		public InterstitialAd(string placementId) : base(placementId)
		{
		}

		public bool Show()
		{
			return ShowAndClose();
		}

		protected override void DidLoad()
		{
			InterstitialAdDidLoad?.Invoke();
		}

		protected override void DidFail(string error)
		{
			InterstitialAdDidFailWithError?.Invoke(error);
		}

		protected override void DidClose()
		{
			InterstitialAdDidClose?.Invoke();
		}
	}

	public class RewardedVideoAd : AdBase
	{
		public Action RewardedVideoAdDidLoad;
		public Action RewardedVideoAdDidClose;
		public Action<string> RewardedVideoAdDidFailWithError;

		public RewardedVideoAd(string placementId) : base(placementId)
		{
		}

		public bool Show()
		{
			return ShowAndClose();
		}

		protected override void DidLoad()
		{
			RewardedVideoAdDidLoad?.Invoke();
		}

		protected override void DidFail(string error)
		{
			RewardedVideoAdDidFailWithError?.Invoke(error);
		}

		protected override void DidClose()
		{
			RewardedVideoAdDidClose?.Invoke();
		}
	}
}

namespace AudienceNetwork.Utility
{
	public static class AdUtility
	{
		// The screen height; the game passes it as the bottom banner's offset.
		public static double height()
		{
			return Screen.height;
		}
	}
}
