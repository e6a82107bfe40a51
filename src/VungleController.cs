/*
 * Starts the Vungle SDK with the app ids in Awake and makes the latest instance the shared one,
 * kept across scene loads. While enabled it listens for ad start and finish events to pause and
 * resume audio and to report completion for the stored location. Play calls check availability,
 * store the location and start LoadVideo, which plays a portrait ad a frame later; the backup
 * variant queues or clears the location through the base class. Caching does nothing, and
 * OnDestroy clears the shared instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VungleController :BaseController
{
	public bool videoOnBootup = false;

	static VungleController adsController;

	public string iosAppId;
	public string androidAppId;

	public static VungleController SharedInstance()
	{
		return adsController;
	}

	void Awake()
	{
		Debug.Log("Vungle Awake");
		Vungle.init (androidAppId, iosAppId, "Test_Windows");
		adsController = this;
		DontDestroyOnLoad(adsController);
	}

	void OnEnable()
	{
		Debug.Log("Vungle OnEnable");
		Vungle.onAdFinishedEvent += Vungle_onAdFinishedEvent;
		Vungle.onAdStartedEvent += Vungle_onAdStartedEvent;
	}

	/// <summary>
	/// Unsubscribing here matches OnEnable, so a disabled controller no longer changes audio or
	/// reports completions.
	/// </summary>
	void OnDisable()
	{
		Vungle.onAdFinishedEvent -= Vungle_onAdFinishedEvent;
		Vungle.onAdStartedEvent -= Vungle_onAdStartedEvent;
	}

	void Vungle_onAdStartedEvent ()
	{
		AdsService.SharedInstance().PauseAudio();
	}

	void Vungle_onAdFinishedEvent (AdFinishedEventArgs obj)
	{
		AdsService.SharedInstance().ResumeAudio();
		CallOnAdComplete(location);
	}

	void Start ()
	{
	}

	public override void CacheVideo(string location)
	{

	}

	public override bool PlayVideo(string location)
	{
		if(Vungle.isAdvertAvailable() == false)
		{
			return false;
		}

		this.location = location;
		StartCoroutine(LoadVideo());
		return true;
	}

	public override bool PlayVideoWithBackup(string location, bool incentivized)
	{
		Debug.Log("Vungle PlayVideo");

		if(Vungle.isAdvertAvailable() == false)
		{
			CallOnProcessVideoQueue(location, incentivized);
			return false;
		}

		this.location = location;
		StartCoroutine(LoadVideo());
		CallOnClearVideoQueue(location);
		return true;
	}

	IEnumerator LoadVideo()
	{
		yield return null;
		Dictionary<string, object> options = new Dictionary<string, object> ();
		options["orientation"] = VungleAdOrientation.Portrait;
		Vungle.playAdWithOptions (options);
	}

	void OnDestroy()
	{
		adsController = null;
	}
}
