/*
 * Puts an Audience Network interstitial and banner behind the BaseController show, cache and play
 * calls, using the Android placement ids. The isLoaded flag links the parts: the load callback
 * sets it, and showing or replacing the ad clears it. The backup entry points read it to choose
 * between showing now and passing the location to the base class queue. Closing an interstitial
 * starts the next load, resumes audio and reports completion for the stored location.
 */
using System.Collections;
using UnityEngine;
using AudienceNetwork;
using AudienceNetwork.Utility;

public class FBAudienceNetworkController : BaseController
{
	static FBAudienceNetworkController adsController;

	public bool interstitialAdsOnBootup = true;

	private InterstitialAd interstitialAd;
	private AdView bannerAdView;

	/// <summary>
	/// True only between the interstitial's load callback and the next show or reload; the backup
	/// methods show an ad only while it is true.
	/// </summary>
	private bool isLoaded;

	public string androidInterstitialId = string.Empty;
	public string androidBannerId = string.Empty;

	public string iosInterstitialId = string.Empty;

	public bool bannerAdsOnBootup = false;
	public bool bannerAtTop = false;

	private AdSize bannerSize;

	public static FBAudienceNetworkController SharedInstance()
	{
		return adsController;
	}

	void Awake ()
	{
		StartCoroutine(LoadInterstitial());

		// The first instance becomes the shared one and survives scene loads; any later copy
		// destroys its own GameObject.
		if (adsController == null)
		{
			adsController = this;
			DontDestroyOnLoad(adsController);
		}
		else if (adsController != this)
		{
			Destroy(gameObject);
			return;
		}
		adsController = this;	
	}
	
	void Start () {
		
	}

	IEnumerator LoadBanner()
	{
		yield return null;

		string placementId = string.Empty;

		placementId = androidBannerId;

		// Tablets get the 90-high banner and other devices the 50-high one; ShowBanner reuses this
		// choice for its offset.
		if(AndroidUtil.SharedInstance().tablet)
		{
			bannerSize = AdSize.BANNER_HEIGHT_90;
		}
		else
		{
			bannerSize = AdSize.BANNER_HEIGHT_50;
		}

		if (bannerAdView != null)
		{
			bannerAdView.Dispose();
			bannerAdView = null;
		}

		this.bannerAdView = new AdView(placementId, bannerSize);
		// Shown once it has loaded, at the edge RepositionBanner asked for.
		this.bannerAdView.AdViewDidLoad = ShowBanner;
		this.bannerAdView.LoadAd();
	}

	public void RepositionBanner(bool bannerAtTop)
	{
		this.bannerAtTop = bannerAtTop;
		StartCoroutine(LoadBanner());
	}

	public void ShowBanner()
	{
		Debug.Log("Show Banner");
		if (bannerAdView != null)
		{
			// At the bottom the offset is screen height minus banner height, so with a height of
			// 640 a phone banner sits at 590 and a tablet banner at 550.
			bannerAdView.Show(bannerAtTop ? 0d : AdUtility.height() - (bannerSize == AdSize.BANNER_HEIGHT_90 ? 90d : 50d));
		}
	}

	/// <summary>
	/// Disposes rather than hides, so after this ShowBanner does nothing until RepositionBanner
	/// loads a new view.
	/// </summary>
	public void HideBanner()
	{
		if (bannerAdView != null)
		{
			bannerAdView.Dispose();
			bannerAdView = null;
		}
	}

	public void DestroyBanner()
	{
		if (bannerAdView != null)
		{
			bannerAdView.Dispose();
			bannerAdView = null;
		}
	}

	IEnumerator LoadInterstitial()
	{
		yield return null;

		string placementId = string.Empty;
		
		placementId = androidInterstitialId;

		// The previous ad is disposed before it is replaced, as the banner is.
		if (this.interstitialAd != null)
		{
			this.interstitialAd.Dispose();
			isLoaded = false;
		}

		InterstitialAd interstitialAd = new InterstitialAd(placementId);
		this.interstitialAd = interstitialAd;

		this.interstitialAd.Register(gameObject);

		// Set delegates to get notified on changes or when the user interacts with the ad.
		this.interstitialAd.InterstitialAdDidLoad = () => {

			isLoaded = true;
		};

		interstitialAd.InterstitialAdDidFailWithError = (string error) =>
		{
		};

		interstitialAd.InterstitialAdWillLogImpression = () => {
		};

		interstitialAd.InterstitialAdDidClick = () => {
		};

		interstitialAd.InterstitialAdDidClose = () => {

			StartCoroutine(LoadInterstitial());

			AdsService.SharedInstance().ResumeAudio();

			CallOnAdComplete(location.ToString());
		};

		// Initiate the request to load the ad.
		this.interstitialAd.LoadAd();
	}
	
	IEnumerator ShowInterstitial()
	{
		yield return new WaitForEndOfFrame();

		// A call made while no ad is ready does nothing; clearing isLoaded after Show keeps the
		// same ad from being shown twice.
		if (isLoaded)
		{
			interstitialAd.Show();

			AdsService.SharedInstance().PauseAudio();

			isLoaded = false;
		}
	}

	/// Destroy the InterstitialAd when the scene is destroyed.
	void OnDestroy()
	{
		if (interstitialAd != null)
		{
			interstitialAd.Dispose();
		}

		if (bannerAdView != null)
		{
			bannerAdView.Dispose();
		}

		Debug.Log("InterstitialAdTest was destroyed!");
	}

	/// <summary>
	/// Starts the show without checking isLoaded and returns true either way; the coroutine alone
	/// decides whether an ad appears.
	/// </summary>
	public override bool ShowStaticInterstitial(string location)
	{
		this.location = location;
		StartCoroutine(ShowInterstitial());
		return true;
	}

	public override bool ShowStaticInterstitialWithBackup(string location)
	{
		// With no ready ad the location goes to the base class static queue and false is returned;
		// otherwise the queue entry for the location is cleared once the show starts.
		if (interstitialAd == null || !isLoaded)
		{
			CallOnProcessStaticQueue(location);
			return false;
		}

		this.location = location;
		StartCoroutine(ShowInterstitial());
		CallOnClearStaticQueue(location);
		return true;
	}

	/// <summary>
	/// Discards any loaded interstitial and requests a new one, as CacheVideo also does.
	/// </summary>
	public override void CacheStaticInterstitial(string location)
	{
		StartCoroutine(LoadInterstitial());
	}

	public override bool PlayVideoWithBackup(string location, bool incentivized)
	{
		Debug.Log("FBVideo PlayVideo");

		if (interstitialAd == null || !isLoaded)
		{
			CallOnProcessVideoQueue(location, incentivized);
			return false;
		}

		this.location = location;
		StartCoroutine(ShowInterstitial());
		CallOnClearVideoQueue(location);
		return true;
	}

	public override void CacheVideo(string location)
	{
		StartCoroutine(LoadInterstitial());
	}
}
