// Stand-in for the Unity Ads SDK (not the SDK's code; written from the game's calls).
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool initialized;

		// Initialized on the next frame when the game id is non-empty.
		public static void Initialize(string gameId)
		{
			initialized = false;
			EngineHost.Later(() => initialized = !string.IsNullOrEmpty(gameId));
		}

		public static bool IsReady(string placementId)
		{
			return initialized && !string.IsNullOrEmpty(placementId);
		}

		// The ad plays for a frame, then the result comes back.
		public static void Show(string placementId, ShowOptions showOptions)
		{
			ShowResult result = IsReady(placementId) ? ShowResult.Finished : ShowResult.Failed;
			Debug.Log("Unity Ads video opened: " + placementId);
			EngineHost.Later(() => EngineHost.Later(() =>
			{
				Debug.Log("Unity Ads video closed: " + placementId + " (" + result + ")");
				if (showOptions != null && showOptions.resultCallback != null)
				{
					showOptions.resultCallback(result);
				}
			}));
		}
	}
}
