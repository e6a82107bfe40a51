using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>
/// The game's side of Firebase Remote Config (not the SDK class of the same name): fetches the ad
/// priorities, hands them to the ad manager and tells listeners whether the config is pending,
/// loaded or failed. Until a fetch succeeds, adsPriorities holds the defaults.
/// </summary>
public class FirebaseRemoteConfig : MonoBehaviour
{
	public Action onConfigLoadFailure = null;
	public Action onConfigLoadPending = null;
	public Action onConfigLoadSuccess = null;

	public AdsPriorities adsPriorities = new AdsPriorities();

	private static FirebaseRemoteConfig remoteConfig = null;
	/// <summary>
	/// The scene's FirebaseRemoteConfig, or a new object holding one if the scene has none.
	/// </summary>
	public static FirebaseRemoteConfig Instance
	{
		get
		{
			if (remoteConfig == null)
			{
				remoteConfig = FindObjectOfType<FirebaseRemoteConfig>();
				if (remoteConfig == null)
				{
					remoteConfig = new GameObject("FirebaseRemoteConfig").AddComponent<FirebaseRemoteConfig>();
				}
			}
			return remoteConfig;
		}
	}

	/// <summary>
	/// A remote value is a JSON array; JsonUtility reads only objects, so the array is wrapped.
	/// </summary>
	[Serializable]
	public class AdPriorityList
	{
		public List<AdPriority> items;
	}

	public void Init()
	{
		if (onConfigLoadPending != null)
		{
			onConfigLoadPending();
		}
		StartCoroutine(FetchConfig());
	}

	/// <summary>
	/// Waits for the fetch on the main thread. A list whose key the config lacks keeps its value.
	/// </summary>
	IEnumerator FetchConfig()
	{
		Task fetchTask = Firebase.RemoteConfig.FirebaseRemoteConfig.FetchAsync(TimeSpan.Zero);
		while (!fetchTask.IsCompleted)
		{
			yield return null;
		}
		if (fetchTask.IsFaulted || fetchTask.IsCanceled || Firebase.RemoteConfig.FirebaseRemoteConfig.Info.LastFetchStatus != Firebase.RemoteConfig.LastFetchStatus.Success)
		{
			Debug.Log("FirebaseRemoteConfig: fetch failed");
			if (onConfigLoadFailure != null)
			{
				onConfigLoadFailure();
			}
			yield break;
		}
		Firebase.RemoteConfig.FirebaseRemoteConfig.ActivateFetched();

		List<string> keys = new List<string>(Firebase.RemoteConfig.FirebaseRemoteConfig.Keys);
		adsPriorities.interstitialPriorities = ReadPriorities(keys, "interstitial_priorities", adsPriorities.interstitialPriorities);
		adsPriorities.rewardVideoPriorities = ReadPriorities(keys, "rewardvideo_priorities", adsPriorities.rewardVideoPriorities);
		adsPriorities.bannerPriorities = ReadPriorities(keys, "banner_priorities", adsPriorities.bannerPriorities);

		PELNODORAdManager.Instance.UpdatePriorities(ToMap(adsPriorities.interstitialPriorities), ToMap(adsPriorities.rewardVideoPriorities), ToMap(adsPriorities.bannerPriorities));

		if (onConfigLoadSuccess != null)
		{
			onConfigLoadSuccess();
		}
	}

	List<AdPriority> ReadPriorities(List<string> keys, string key, List<AdPriority> current)
	{
		if (!keys.Contains(key))
		{
			return current;
		}
		string json = Firebase.RemoteConfig.FirebaseRemoteConfig.GetValue(key).StringValue;
		return JsonUtility.FromJson<AdPriorityList>("{\"items\":" + json + "}").items;
	}

	/// <summary>
	/// Names match the AdNetwork names ignoring case, as PELNODORAdManager's priority lookups do.
	/// </summary>
	Dictionary<AdNetwork, AdPriority> ToMap(List<AdPriority> priorities)
	{
		Dictionary<AdNetwork, AdPriority> map = new Dictionary<AdNetwork, AdPriority>();
		foreach (AdPriority adPriority in priorities)
		{
			foreach (AdNetwork adNetwork in Enum.GetValues(typeof(AdNetwork)))
			{
				if (adPriority.name.ToUpper() == adNetwork.ToString().ToUpper())
				{
					map[adNetwork] = adPriority;
				}
			}
		}
		return map;
	}
}
