/*
 * Shows ad-caching status on a test screen and offers buttons for showing ads. Start subscribes to
 * PELNODORAdManager events and then calls Init with five placements: three interstitials and two
 * reward videos. Each placement name maps to a fixed UI group, "group1" to "group5". Each event
 * handler finds that group's per-network Text labels by scene path and rewrites them. The label
 * shows the network's priority and Y for cached or F for failed, and a "process" event blanks all
 * six labels of that group before a new round of results comes in.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdUIScript : MonoBehaviour {

	/// <summary>
	/// firebaseStatus must be assigned in the Inspector, since the three Firebase handlers write to
	/// it directly and would throw NullReferenceException while it is unset.
	/// </summary>
	public Text admobTxt, vungleTxt, applovinTxt, unityTxt, chartboostTxt, audienceTxt, firebaseStatus;

	void Awake () {

	}

	// Use this for initialization
	void Start () {
		// Handlers are attached before Init is called, so any cache or Firebase event raised from
		// Init onward reaches this screen.
		PELNODORAdManager.Instance.onInterstitialCached += OnInterstitialCached;
		PELNODORAdManager.Instance.onInterstitialCacheFailed += OnInterstitialCacheFailed;
		PELNODORAdManager.Instance.onProcessInterstitial += OnProcessInterstitial;

		PELNODORAdManager.Instance.onRewardVideoCached += OnRewardVideoCached;
		PELNODORAdManager.Instance.onRewardVideoCacheFailed += OnRewardVideoCacheFailed;
		PELNODORAdManager.Instance.onProcessRewardVideo += OnProcessRewardVideo;

		PELNODORAdManager.Instance.onFirebaseSuccess += OnFirebaseSuccess;
		PELNODORAdManager.Instance.onFirebaseFailed += OnFirebaseFailed;
		PELNODORAdManager.Instance.onFirebasePending += OnFirebasePending;

		// These placement names must match, character for character, the strings the handlers
		// compare against. A name changed here but not there falls into the default group (1 for
		// interstitials, 4 for reward videos).
		PELNODORAdRequest[] adRequests = new PELNODORAdRequest[] {
			new PELNODORAdRequest (PELNODORAdManager.AdType.INTERSTITIAL, "Bootup Interstitial"),
			new PELNODORAdRequest (PELNODORAdManager.AdType.INTERSTITIAL, "Interstitial"),
			new PELNODORAdRequest (PELNODORAdManager.AdType.INTERSTITIAL, "Game Over Interstitial"),
			new PELNODORAdRequest (PELNODORAdManager.AdType.REWARD_VIDEO, "Watch Video"),
			new PELNODORAdRequest (PELNODORAdManager.AdType.REWARD_VIDEO, "Reward By Coins")
		};
		PELNODORAdManager.Instance.Init (adRequests);
	}

	private static int priority = 0;

	/// <summary>
	/// Only banners are hidden; interstitial and reward video state is left as it is.
	/// </summary>
	public void Clear () {
		PELNODORAdManager.Instance.HideBanner ();
	}

	public void ShowBannerAtTop () {
		PELNODORAdManager.Instance.ShowBannerAtTop ("Top Banner", true);
	}

	public void ShowBannerAtBottom () {
		PELNODORAdManager.Instance.ShowBannerAtBottom ("Bottom Banner", true);
	}

	public void ShowBanner (string placement) {
		PELNODORAdManager.Instance.ShowBanner (placement);
	}

	public void ShowInterstitial (string placement) {
		PELNODORAdManager.Instance.ShowInterstitial (placement);
	}

	public void ShowRewardVideo (string placement) {
		PELNODORAdManager.Instance.ShowRewardBasedVideo (placement);
	}

	public void PreloadInterstitial (string placement) {
		PELNODORAdManager.Instance.ProcessPlacementQueue ();
	}

	public void PreloadRewardVideo (string placement) {
		// ProcessRewardVideo is run as a coroutine owned by this MonoBehaviour, so Unity stops it
		// if this object is disabled or destroyed before it finishes.
		StartCoroutine (PELNODORAdManager.Instance.ProcessRewardVideo (placement, 1f));
	}

	/// <summary>
	/// Marks one network as cached for an interstitial placement by writing
	/// "&lt;priority&gt;-&lt;network&gt;: Y" into that placement's group label.
	/// </summary>
	private void OnInterstitialCached (AdNetwork adNetwork, string placement, AdPriority adPriority) {
		// Starts at 1, so a placement name not listed below is shown in group1 together with
		// "Bootup Interstitial".
		int group = 1;
		if (placement.Equals ("Bootup Interstitial")) {
			group = 1;
		} else if (placement.Equals ("Interstitial")) {
			group = 2;
		} else if (placement.Equals ("Game Over Interstitial")) {
			group = 3;
		}
		// GameObject.Find only finds active objects, so each "groupN/<network>" Text must exist
		// and be active, or GetComponent is called on null. For example, Admob with priority 2 on
		// "Interstitial" writes "2-Admob: Y" into group2/admob. POKKT has no label and is ignored.
		switch (adNetwork) {
		case AdNetwork.ADMOB:
			GameObject.Find ("group" + group + "/admob").GetComponent<Text> ().text = adPriority.priority + "-Admob: Y";
			break;
		case AdNetwork.APPLOVIN:
			GameObject.Find ("group" + group + "/applovin").GetComponent<Text> ().text = adPriority.priority + "-Applovin: Y";
			break;
		case AdNetwork.AUDIENCENETWORK:
			GameObject.Find ("group" + group + "/FAN").GetComponent<Text> ().text = adPriority.priority + "-FAN: Y";
			break;
		case AdNetwork.CHARTBOOST:
			GameObject.Find ("group" + group + "/chartboost").GetComponent<Text> ().text = adPriority.priority + "-CB: Y";
			break;
		case AdNetwork.POKKT:
			break;
		case AdNetwork.UNITYADS:
			GameObject.Find ("group" + group + "/unityads").GetComponent<Text> ().text = adPriority.priority + "-UNITY: Y";
			break;
		case AdNetwork.VUNGLE:
			GameObject.Find ("group" + group + "/vungle").GetComponent<Text> ().text = adPriority.priority + "-Vungle: Y";
			break;
		}
	}

	/// <summary>
	/// Same mapping as OnInterstitialCached, but it writes F so the label shows which priority slot
	/// failed, for example "3-Vungle: F".
	/// </summary>
	private void OnInterstitialCacheFailed (AdNetwork adNetwork, string placement, AdPriority adPriority) {
		int group = 1;
		if (placement.Equals ("Bootup Interstitial")) {
			group = 1;
		} else if (placement.Equals ("Interstitial")) {
			group = 2;
		} else if (placement.Equals ("Game Over Interstitial")) {
			group = 3;
		}
		switch (adNetwork) {
		case AdNetwork.ADMOB:
			GameObject.Find ("group" + group + "/admob").GetComponent<Text> ().text = adPriority.priority + "-Admob: F";
			break;
		case AdNetwork.APPLOVIN:
			GameObject.Find ("group" + group + "/applovin").GetComponent<Text> ().text = adPriority.priority + "-Applovin: F";
			break;
		case AdNetwork.AUDIENCENETWORK:
			GameObject.Find ("group" + group + "/FAN").GetComponent<Text> ().text = adPriority.priority + "-FAN: F";
			break;
		case AdNetwork.CHARTBOOST:
			GameObject.Find ("group" + group + "/chartboost").GetComponent<Text> ().text = adPriority.priority + "-CB: F";
			break;
		case AdNetwork.POKKT:
			break;
		case AdNetwork.UNITYADS:
			GameObject.Find ("group" + group + "/unityads").GetComponent<Text> ().text = adPriority.priority + "-UNITY: F";
			break;
		case AdNetwork.VUNGLE:
			GameObject.Find ("group" + group + "/vungle").GetComponent<Text> ().text = adPriority.priority + "-Vungle: F";
			break;
		}
	}

	/// <summary>
	/// Resets all six network labels of one interstitial group to their bare names, so results left
	/// from an earlier round do not stay beside new ones. All six objects must be present in that
	/// group.
	/// </summary>
	public void OnProcessInterstitial (string placement) {
		int group = 1;
		if (placement.Equals ("Bootup Interstitial")) {
			group = 1;
		} else if (placement.Equals ("Interstitial")) {
			group = 2;
		} else if (placement.Equals ("Game Over Interstitial")) {
			group = 3;
		}
		GameObject.Find ("group" + group + "/admob").GetComponent<Text> ().text = "Admob: ";
		GameObject.Find ("group" + group + "/applovin").GetComponent<Text> ().text = "Applovin: ";
		GameObject.Find ("group" + group + "/FAN").GetComponent<Text> ().text = "FAN: ";
		GameObject.Find ("group" + group + "/chartboost").GetComponent<Text> ().text = "CB: ";
		GameObject.Find ("group" + group + "/unityads").GetComponent<Text> ().text = "UNITY: ";
		GameObject.Find ("group" + group + "/vungle").GetComponent<Text> ().text = "Vungle: ";
	}

	/// <summary>
	/// Reward placements use groups 4 and 5, after the three interstitial groups; an unknown name
	/// falls back to group4.
	/// </summary>
	private void OnRewardVideoCached (AdNetwork adNetwork, string placement, AdPriority adPriority) {
		int group = 4;
		if (placement.Equals ("Watch Video")) {
			group = 4;
		} else if (placement.Equals ("Reward By Coins")) {
			group = 5;
		}
		switch (adNetwork) {
		case AdNetwork.ADMOB:
			GameObject.Find ("group" + group + "/admob").GetComponent<Text> ().text = adPriority.priority + "-Admob: Y";
			break;
		case AdNetwork.APPLOVIN:
			GameObject.Find ("group" + group + "/applovin").GetComponent<Text> ().text = adPriority.priority + "-Applovin: Y";
			break;
		case AdNetwork.AUDIENCENETWORK:
			GameObject.Find ("group" + group + "/FAN").GetComponent<Text> ().text = adPriority.priority + "-FAN: Y";
			break;
		case AdNetwork.CHARTBOOST:
			GameObject.Find ("group" + group + "/chartboost").GetComponent<Text> ().text = adPriority.priority + "-CB: Y";
			break;
		case AdNetwork.POKKT:
			break;
		case AdNetwork.UNITYADS:
			GameObject.Find ("group" + group + "/unityads").GetComponent<Text> ().text = adPriority.priority + "-UNITY: Y";
			break;
		case AdNetwork.VUNGLE:
			GameObject.Find ("group" + group + "/vungle").GetComponent<Text> ().text = adPriority.priority + "-Vungle: Y";
			break;
		}
	}

	/// <summary>
	/// Failure mirror of OnRewardVideoCached for groups 4 and 5, writing
	/// "&lt;priority&gt;-&lt;network&gt;: F".
	/// </summary>
	private void OnRewardVideoCacheFailed (AdNetwork adNetwork, string placement, AdPriority adPriority) {
		int group = 4;
		if (placement.Equals ("Watch Video")) {
			group = 4;
		} else if (placement.Equals ("Reward By Coins")) {
			group = 5;
		}
		switch (adNetwork) {
		case AdNetwork.ADMOB:
			GameObject.Find ("group" + group + "/admob").GetComponent<Text> ().text = adPriority.priority + "-Admob: F";
			break;
		case AdNetwork.APPLOVIN:
			GameObject.Find ("group" + group + "/applovin").GetComponent<Text> ().text = adPriority.priority + "-Applovin: F";
			break;
		case AdNetwork.AUDIENCENETWORK:
			GameObject.Find ("group" + group + "/FAN").GetComponent<Text> ().text = adPriority.priority + "-FAN: F";
			break;
		case AdNetwork.CHARTBOOST:
			GameObject.Find ("group" + group + "/chartboost").GetComponent<Text> ().text = adPriority.priority + "-CB: F";
			break;
		case AdNetwork.POKKT:
			break;
		case AdNetwork.UNITYADS:
			GameObject.Find ("group" + group + "/unityads").GetComponent<Text> ().text = adPriority.priority + "-UNITY: F";
			break;
		case AdNetwork.VUNGLE:
			GameObject.Find ("group" + group + "/vungle").GetComponent<Text> ().text = adPriority.priority + "-Vungle: F";
			break;
		}
	}

	/// <summary>
	/// Blanks the six reward-video labels of one group, in the same way OnProcessInterstitial does
	/// for interstitial groups.
	/// </summary>
	public void OnProcessRewardVideo (string placement) {
		int group = 4;
		if (placement.Equals ("Watch Video")) {
			group = 4;
		} else if (placement.Equals ("Reward By Coins")) {
			group = 5;
		}
		GameObject.Find ("group" + group + "/admob").GetComponent<Text> ().text = "Admob: ";
		GameObject.Find ("group" + group + "/applovin").GetComponent<Text> ().text = "Applovin: ";
		GameObject.Find ("group" + group + "/FAN").GetComponent<Text> ().text = "FAN: ";
		GameObject.Find ("group" + group + "/chartboost").GetComponent<Text> ().text = "CB: ";
		GameObject.Find ("group" + group + "/unityads").GetComponent<Text> ().text = "UNITY: ";
		GameObject.Find ("group" + group + "/vungle").GetComponent<Text> ().text = "Vungle: ";
	}

	/// <summary>
	/// The three Firebase handlers each overwrite the same status line, so the last event received
	/// is what stays on screen.
	/// </summary>
	private void OnFirebaseSuccess () {
		firebaseStatus.text = "Firebase Config Loaded";
	}

	private void OnFirebaseFailed () {
		firebaseStatus.text = "Firebase Config Failed";
	}

	private void OnFirebasePending () {
		firebaseStatus.text = "Firebase Config Pending";
	}

}
