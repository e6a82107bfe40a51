// Stand-in for the AppLovin SDK's legacy Unity plugin (not the SDK's code; written from the game's calls).
using UnityEngine;

public static class AppLovin
{
	static string listenerName;
	static bool initialized;
	static bool interstitialLoaded;
	static bool rewardedLoaded;

	public static void SetUnityAdListener(string gameObjectName)
	{
		listenerName = gameObjectName;
	}

	// A fresh SDK: nothing loaded.
	public static void InitializeSdk()
	{
		initialized = true;
		interstitialLoaded = false;
		rewardedLoaded = false;
	}

	// Events reach the listener object by name as a Unity message.
	static void Deliver(string ev)
	{
		if (ev.StartsWith("DISPLAYED") || ev.StartsWith("HIDDEN"))
		{
			Debug.Log("AppLovin ad " + (ev.StartsWith("HIDDEN") ? "closed: " : "opened: ") + ev);
		}
		GameObject listener = GameObject.Find(listenerName);
		if (listener != null)
		{
			listener.SendMessage("onAppLovinEventReceived", ev);
		}
	}

	// One event a frame, starting next frame.
	static void Send(params string[] events)
	{
		EngineHost.Later(() =>
		{
			Deliver(events[0]);
			if (events.Length > 1)
			{
				Send(events[1..]);
			}
		});
	}

	public static void PreloadInterstitial(string zoneId)
	{
		// Succeeds on the next frame whenever InitializeSdk has run, for any zone id; the real SDK
		// requests an ad over the network and can get no fill.
		EngineHost.Later(() =>
		{
			interstitialLoaded = initialized;
			Deliver(initialized ? "LOADEDINTER" : "LOADINTERFAILED");
		});
	}

	public static void LoadRewardedInterstitial(string zoneId)
	{
		EngineHost.Later(() =>
		{
			rewardedLoaded = initialized;
			Deliver(initialized ? "LOADEDREWARDED" : "LOADREWARDEDFAILED");
		});
	}

	public static void ShowInterstitial(string placement)
	{
		if (interstitialLoaded)
		{
			interstitialLoaded = false;
			Send("DISPLAYEDINTER", "HIDDENINTER");
		}
	}

	public static void ShowInterstitialForZoneId(string zoneId)
	{
		ShowInterstitial(zoneId);
	}

	public static void ShowRewardedInterstitial(string placement)
	{
		if (rewardedLoaded)
		{
			rewardedLoaded = false;
			Send("DISPLAYEDREWARDED", "REWARDAPPROVEDINFO", "HIDDENREWARDED");
		}
	}

	public static void ShowRewardedInterstitialForZoneId(string zoneId)
	{
		ShowRewardedInterstitial(zoneId);
	}

	/// <summary>
	/// Only logs; no banner appears, unlike the real SDK.
	/// </summary>
	public static void ShowAd(float x, float y)
	{
		Debug.Log("AppLovin banner shown at " + x + ", " + y);
	}

	public static void HideAd()
	{
		Debug.Log("AppLovin banner hidden");
	}

	public static void SetAdPosition(float x, float y)
	{
		Debug.Log("AppLovin banner moved to " + x + ", " + y);
	}
}
