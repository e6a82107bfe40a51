/*
 * Chooses which ad network serves each interstitial, reward video and banner placement by trying
 * controllers in priority order. Init wires every controller's callbacks to this manager, takes
 * priorities from FirebaseRemoteConfig and queues all requests; a remote config success or failure
 * callback then starts ProcessPlacementQueue. For each queued placement a controller queue sorted
 * by priority is built, and the preload methods try one controller at a time, waiting for its
 * cached or failed callback before trying the next controller or moving to the next placement. The
 * processing flag and processingPlacement are shared state: while processing is set the Show
 * methods return false, and only callbacks for processingPlacement advance the chain.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using Firebase;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using System.Linq;

public class PELNODORAdManager : MonoBehaviour
{

	/// <summary>
	/// Every controller here is initialised in Init. Each placement copies this list into
	/// adsControllerDict the first time it is processed, and the banner list is filtered from it by
	/// bannerActive.
	/// </summary>
	public List<BaseAdController> baseAdControllers;

	/// <summary>
	/// Banner controllers still to try for the current banner request. OnBannerCached clears it so
	/// that no lower-priority network is tried after one succeeds.
	/// </summary>
	Queue<BaseAdController> bannerCacheQueue = null;
	List<BaseAdController> bannerAdControllers = new List<BaseAdController>();
	/// <summary>
	/// Maps a placement name to its own copy of the controller list, created once per placement and
	/// re-sorted on every run; the Show methods walk it in that order.
	/// </summary>
	Dictionary<string, List<BaseAdController>> adsControllerDict;
	/// <summary>
	/// Maps a placement to the controllers still to try in its current preload run. A non-empty
	/// queue means the run is still going, so the Show methods return false; the queue is cleared
	/// once a network caches.
	/// </summary>
	Dictionary<string, Queue<BaseAdController>> adsControllerQueueDict;
	/// <summary>
	/// Requests waiting to be preloaded one at a time. ProcessRequest enqueues without checking, so
	/// the same placement can be queued more than once.
	/// </summary>
	Queue<PELNODORAdRequest> placementQueue;

	/// <summary>
	/// Overrides stored by UpdatePriorities. Until they are set they are null, and
	/// ProcessPriorities leaves the priorities taken in Init.
	/// </summary>
	private Dictionary<AdNetwork, AdPriority> updatedInterPriorities, updatedRewardPriorities, updatedBannerPriorities;

	private static PELNODORAdManager adManager = null;
	/// <summary>
	/// Falls back to a scene search the first time it is read. It returns null if no
	/// PELNODORAdManager exists in the scene.
	/// </summary>
	public static PELNODORAdManager Instance
	{
		get
		{
			if (adManager == null)
			{
				adManager = FindObjectOfType<PELNODORAdManager>();
			}
			return adManager;
		}
	}

	public Action onInterstitialOpened = null;
	public Action onInterstitialClosed = null;
	public Action onRewardVideoStarted = null;
	public Action<bool> onRewardVideoClosed = null;
	/// <summary>
	/// Listeners receive the network, the placement and that network's remote config priority
	/// entry, which is null when the network is not listed.
	/// </summary>
	public Action<AdNetwork, string, AdPriority> onInterstitialCached = null;
	public Action<AdNetwork, string, AdPriority> onInterstitialCacheFailed = null;
	public Action<string> onProcessInterstitial = null;
	public Action<AdNetwork, string, AdPriority> onRewardVideoCached = null;
	public Action<AdNetwork, string, AdPriority> onRewardVideoCacheFailed = null;
	public Action<string> onProcessRewardVideo = null;
	public Action onFirebaseSuccess = null;
	public Action onFirebaseFailed = null;
	public Action onFirebasePending = null;

	/// <summary>
	/// bannerEnabled is cleared by the hide and destroy calls, so OnBannerCached only auto-shows a
	/// banner that is still wanted. bannerAtTop keeps the last position chosen and ShowBanner
	/// reuses it.
	/// </summary>
	bool bannerEnabled = false, bannerAtTop = false;

	public enum AdType
	{
		INTERSTITIAL,
		BANNER,
		REWARD_VIDEO
	}

	/// <summary>
	/// PopulateIds passes each of these to the controllers of its network; one left null reaches
	/// that controller's Init as null.
	/// </summary>
	public AdmobAdConfig admobAdConfig = null;
	public ChartboostAdConfig chartboostAdConfig = null;
	public UnityAdConfig unityAdConfig = null;
	public ApplovinAdConfig applovinAdConfig = null;
	public VungleAdConfig vungleAdConfig = null;
	public AudienceNetworkAdConfig audienceNetworkAdConfig = null;
	public POKKTAdConfig pokktAdConfig = null;

	/// <summary>
	/// The full request set given to Init. ProcessRequest and OnCloseRewardVideo look up requests
	/// here by placement to queue them again.
	/// </summary>
	private PELNODORAdRequest[] pelnodorAdRequests;
	/// <summary>
	/// The placement whose controller is currently being asked to cache. Cache callbacks for any
	/// other placement do not advance the chain.
	/// </summary>
	private string processingPlacement = null;
	/// <summary>
	/// True from the first dequeue until ProcessPlacementQueue finds the queue empty.
	/// </summary>
	private bool processing = false;

	/// <summary>
	/// Picks the config field for the controller's network. A network with no case here, such as
	/// NONE, gets null.
	/// </summary>
	AdnetworkConfig PopulateIds(BaseAdController baseAdController)
	{
		AdnetworkConfig adnetworkConfig = null;
		switch (baseAdController.adNetwork)
		{
			case AdNetwork.ADMOB:
				adnetworkConfig = admobAdConfig;
				break;

			case AdNetwork.VUNGLE:
				adnetworkConfig = vungleAdConfig;
				break;

			case AdNetwork.APPLOVIN:
				adnetworkConfig = applovinAdConfig;
				break;

			case AdNetwork.UNITYADS:
				adnetworkConfig = unityAdConfig;
				break;

			case AdNetwork.CHARTBOOST:
				adnetworkConfig = chartboostAdConfig;
				break;

			case AdNetwork.AUDIENCENETWORK:
				adnetworkConfig = audienceNetworkAdConfig;
				break;

			case AdNetwork.POKKT:
				adnetworkConfig = pokktAdConfig;
				break;

		}
		return adnetworkConfig;
	}

	/// <summary>
	/// Handlers are subscribed before FirebaseRemoteConfig.Instance.Init is called at the end, so
	/// its load callbacks reach this manager. The priorities copied onto controllers here are
	/// whatever adsPriorities holds before that call.
	/// </summary>
	public void Init(PELNODORAdRequest[] pelnodorAdRequests)
	{
		DebugLog("*** Init ***");
		this.pelnodorAdRequests = pelnodorAdRequests;

		FirebaseRemoteConfig.Instance.onConfigLoadFailure += OnFirebaseConfigLoadFalure;
		FirebaseRemoteConfig.Instance.onConfigLoadPending += OnFirebaseConfigLoadPending;
		FirebaseRemoteConfig.Instance.onConfigLoadSuccess += OnFirebaseConfigLoadSuccess;
		// Every request is queued up front, so the first remote config callback preloads all
		// placements in order.
		placementQueue = new Queue<PELNODORAdRequest>();
		foreach(PELNODORAdRequest pelnodorAdRequest in pelnodorAdRequests)
		{
			placementQueue.Enqueue(pelnodorAdRequest);
		}

		AdsPriorities adsPriorities = FirebaseRemoteConfig.Instance.adsPriorities;

		adsControllerDict = new Dictionary<string, List<BaseAdController>>();
		adsControllerQueueDict = new Dictionary<string, Queue<BaseAdController>>();

		List<AdPriority> interstitialPriorities = adsPriorities.interstitialPriorities;
		List<AdPriority> rewardPriorities = adsPriorities.rewardVideoPriorities;
		List<AdPriority> bannerPriorities = adsPriorities.bannerPriorities;

		foreach (BaseAdController baseAdController in baseAdControllers)
		{
			AdnetworkConfig adnetworkConfig = PopulateIds(baseAdController);

			baseAdController.Init(adnetworkConfig);
			baseAdController.onBannerCached += OnBannerCached;
			baseAdController.onBannerCacheFailed += OnBannerCacheFailed;

			baseAdController.onInterstitialOpened += OnInterstitialOpened;
			baseAdController.onInterstitialClosed += OnCloseInterstitial;
			baseAdController.onInterstitialCached += OnInterstitialCached;
			baseAdController.onInterstitialCacheFailed += OnInterstitialCacheFailed;

			baseAdController.onRewardVideoOpened += OnRewardVideoOpened;
			baseAdController.onRewardVideoClosed += OnCloseRewardVideo;
			baseAdController.onRewardVideoCached += OnRewardVideoCached;
			baseAdController.onRewardVideoCacheFailed += OnRewardVideoCacheFailed;

			// A network missing from a priority list keeps the priority its controller already
			// had.
			AdPriority interPriority = GetInterPriorityByAdNetwork(baseAdController.adNetwork);
			if (interPriority != null)
			{
				baseAdController.interstitialPriority = interPriority.priority;
			}
				
			AdPriority rewardPriority = GetRewardPriorityByAdNetwork(baseAdController.adNetwork);
			if (rewardPriority != null)
			{
				baseAdController.rewardVideoPriority = rewardPriority.priority;
			}

			AdPriority bannerPriority = GetBannerPriorityByAdNetwork(baseAdController.adNetwork);
			if (bannerPriority != null)
			{
				// Only the banner entry sets an active flag during Init.
				baseAdController.bannerActive = bannerPriority.active;
				baseAdController.bannerPriority = bannerPriority.priority;
			}
		}

		FirebaseRemoteConfig.Instance.Init();
	}

	public AdPriority GetInterPriorityByAdNetwork(AdNetwork adNetwork)
	{
		AdsPriorities adsPriorities = FirebaseRemoteConfig.Instance.adsPriorities;
		List<AdPriority> interstitialPriorities = adsPriorities.interstitialPriorities;

		foreach (AdPriority adPriority in interstitialPriorities)
		{
			// Compares the remote config name with the enum name, ignoring case, so "UnityAds"
			// matches UNITYADS. The first matching entry wins.
			if (adPriority.name.ToUpper() == adNetwork.ToString().ToUpper())
			{
				return adPriority;
			}
		}
		return null;
	}

	public AdPriority GetRewardPriorityByAdNetwork(AdNetwork adNetwork)
	{
		AdsPriorities adsPriorities = FirebaseRemoteConfig.Instance.adsPriorities;
		List<AdPriority> rewardPriorities = adsPriorities.rewardVideoPriorities;
		foreach (AdPriority adPriority in rewardPriorities)
		{
			if (adPriority.name.ToUpper() == adNetwork.ToString().ToUpper())
			{
				return adPriority;
			}
		}
		return null;
	}

	public AdPriority GetBannerPriorityByAdNetwork(AdNetwork adNetwork)
	{
		AdsPriorities adsPriorities = FirebaseRemoteConfig.Instance.adsPriorities;
		List<AdPriority> bannerPriorities = adsPriorities.bannerPriorities;
		foreach (AdPriority adPriority in bannerPriorities)
		{
			if (adPriority.name.ToUpper() == adNetwork.ToString().ToUpper())
			{
				return adPriority;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns the first controller for that network, or null when none is listed.
	/// </summary>
	public BaseAdController GetAdControllerByNetwork(AdNetwork adnetwork)
	{
		foreach (BaseAdController baseAdController in baseAdControllers)
		{
			if (adnetwork == baseAdController.adNetwork)
			{
				return baseAdController;
			}
		}
		return null;
	}

	/// <summary>
	/// Needs an exact, case-sensitive match, unlike the priority lookups, so "admob" gives NONE.
	/// </summary>
	public AdNetwork GetAdNetworkByName(string name)
	{
		if ("Admob".Equals(name))
		{
			return AdNetwork.ADMOB;
		}
		else if ("Vungle".Equals(name))
		{
			return AdNetwork.VUNGLE;
		}
		else if ("Applovin".Equals(name))
		{
			return AdNetwork.APPLOVIN;
		}
		else if ("UnityAds".Equals(name))
		{
			return AdNetwork.UNITYADS;
		}
		else if ("AudienceNetwork".Equals(name))
		{
			return AdNetwork.AUDIENCENETWORK;
		}
		else if ("Chartboost".Equals(name))
		{
			return AdNetwork.CHARTBOOST;
		}
		else if ("POKKT".Equals(name))
		{
			return AdNetwork.POKKT;
		}
		return AdNetwork.NONE;
	}

	/// <summary>
	/// Clears the awaited placement and starts the next queued request after a 1 second delay. An
	/// empty queue drops the processing flag, which reopens the Show methods. Banner entries in the
	/// queue are dequeued and passed over.
	/// </summary>
	public void ProcessPlacementQueue()
	{
		Debug.Log("*** ProcessPlacementQueue : " + placementQueue.Count);
		// Cleared first so that a late callback from the previous placement no longer matches and
		// cannot advance the chain twice.
		processingPlacement = null;

		if (placementQueue.Count > 0)
		{
			// Set before the delayed coroutine starts, so the Show methods and ProcessRequest do
			// not start a second chain during the one-second wait.
			processing = true;
			PELNODORAdRequest pelnodorAdRequest = placementQueue.Dequeue();
			Debug.Log("ProcessPlacementQueue pelnodorAdRequest : " + pelnodorAdRequest.placement);

			if (pelnodorAdRequest != null)
			{
				if (pelnodorAdRequest.adtype == AdType.INTERSTITIAL)
				{
					StartCoroutine(ProcessInterstitial(pelnodorAdRequest.placement, 1f));
				}
				else if (pelnodorAdRequest.adtype == AdType.REWARD_VIDEO)
				{
					StartCoroutine(ProcessRewardVideo(pelnodorAdRequest.placement, 1f));
				}
				else
				{
					// Banner and other request types go straight on to the next queued entry.
					ProcessPlacementQueue();
				}
			}
		}
		else
		{
			processing = false;
		}
	}

	/// <summary>
	/// After the delay it drops any leftover queue for the placement, reuses or creates the
	/// placement's controller list, applies priority overrides and sorts, then starts preloading.
	/// Example: with ADMOB at priority 2 and UNITYADS at 1, UnityAds is asked first.
	/// </summary>
	public IEnumerator ProcessInterstitial(string placement, float delay)
	{
		yield return new WaitForSeconds(delay);
		Queue<BaseAdController> interstitialCacheQueue = null;
		if (adsControllerQueueDict.ContainsKey(placement))
		{
			interstitialCacheQueue = adsControllerQueueDict[placement];
			// The key must be removed because the Add further down throws if it is still present.
			adsControllerQueueDict.Remove(placement);
		}
		if (interstitialCacheQueue != null)
		{
			interstitialCacheQueue.Clear();
		}

		if (onProcessInterstitial != null)
		{
			onProcessInterstitial(placement);
		}

		List<BaseAdController> interstitialAdControllers = null;

		if (!adsControllerDict.ContainsKey(placement))
		{
			// Copied so that sorting for this placement does not reorder baseAdControllers itself.
			interstitialAdControllers = new List<BaseAdController>(this.baseAdControllers);
			adsControllerDict.Add(placement, interstitialAdControllers);
		}
		interstitialAdControllers = adsControllerDict[placement];

		// Priorities are written onto the shared controller objects, so an override applied for
		// one placement changes the order for every placement of that type.
		ProcessPriorities(updatedInterPriorities, interstitialAdControllers, AdType.INTERSTITIAL);

		interstitialAdControllers.Sort(SortyByInterstitialPriority);
		interstitialCacheQueue = new Queue<BaseAdController>(interstitialAdControllers);
		adsControllerQueueDict.Add(placement, interstitialCacheQueue);
		PreloadInterstitial(placement);
	}

	/// <summary>
	/// Ascending order, so a smaller priority value is tried first. List.Sort is not stable, so
	/// controllers with equal values can come out in any order.
	/// </summary>
	static int SortyByInterstitialPriority(BaseAdController b1, BaseAdController b2)
	{
		return b1.interstitialPriority.CompareTo(b2.interstitialPriority);
	}

	static int SortyByRewardPriority(BaseAdController b1, BaseAdController b2)
	{
		return b1.rewardVideoPriority.CompareTo(b2.rewardVideoPriority);
	}

	static int SortyByBannerPriority(BaseAdController b1, BaseAdController b2)
	{
		return b1.bannerPriority.CompareTo(b2.bannerPriority);
	}

	public IEnumerator ProcessRewardVideo(string placement, float delay)
	{
		yield return new WaitForSeconds(delay);
		Queue<BaseAdController> rewardCacheQueue = null;
		if (adsControllerQueueDict.ContainsKey(placement))
		{
			rewardCacheQueue = adsControllerQueueDict[placement];
			adsControllerQueueDict.Remove(placement);
		}
		if (rewardCacheQueue != null)
		{
			rewardCacheQueue.Clear();
		}

		if (onProcessRewardVideo != null)
		{
			onProcessRewardVideo(placement);
		}


		List<BaseAdController> rewardVideoAdControllers = null;

		if (!adsControllerDict.ContainsKey(placement))
		{
			rewardVideoAdControllers = new List<BaseAdController>(this.baseAdControllers);
			adsControllerDict.Add(placement, rewardVideoAdControllers);
		}
		rewardVideoAdControllers = adsControllerDict[placement];

		ProcessPriorities(updatedRewardPriorities, rewardVideoAdControllers, AdType.REWARD_VIDEO);

		// Same ascending order as interstitials, using rewardVideoPriority.
		rewardVideoAdControllers.Sort(SortyByRewardPriority);
		rewardCacheQueue = new Queue<BaseAdController>(rewardVideoAdControllers);
		adsControllerQueueDict.Add(placement, rewardCacheQueue);
		PreloadRewardVideo(placement);
	}


	/// <summary>
	/// Builds a fresh banner queue from the controllers whose bannerActive is set. The flag is read
	/// before the banner priority update, so a network that the update deactivates stays queued and
	/// PreloadBanner skips it.
	/// </summary>
	public void ProcessBannerAds()
	{
		// Dropping the old queue abandons any banner attempt still in progress, so the
		// PreloadBanner call that follows starts again from the highest priority.
		if (bannerCacheQueue != null)
		{
			bannerCacheQueue.Clear();
			bannerCacheQueue = null;
		}

		if (bannerAdControllers != null)
		{
			bannerAdControllers.Clear();
			bannerAdControllers = null;
		}

		bannerAdControllers = new List<BaseAdController>();
		foreach (BaseAdController baseAdController in baseAdControllers)
		{
			if (baseAdController.bannerActive)
			{
				bannerAdControllers.Add(baseAdController);
			}
		}

		ProcessPriorities(updatedBannerPriorities, bannerAdControllers, AdType.BANNER);

		bannerAdControllers.Sort(SortyByBannerPriority);
		bannerCacheQueue = new Queue<BaseAdController>(bannerAdControllers);
	}

	/// <summary>
	/// Returns false without queuing anything while processing is set or while this placement's
	/// preload queue is not empty. Otherwise it shows from the first ready controller; on a miss,
	/// including a placement never processed, it queues the placement again through ProcessRequest.
	/// </summary>
	public bool ShowInterstitial(string placement)
	{

		if (processing)
		{
			return false;
		}
		bool available = false;
		if (adsControllerDict.ContainsKey(placement))
		{
			if (adsControllerQueueDict.ContainsKey(placement))
			{
				Queue<BaseAdController> interstitialQueue = adsControllerQueueDict[placement];
				// A queue that is not empty means this placement's preload run has not finished
				// yet.
				if (interstitialQueue != null && interstitialQueue.Count > 0)
				{
					return available;
				}
			}

			List<BaseAdController> interstitialAdControllers = adsControllerDict[placement];

			foreach (BaseAdController baseAdController in interstitialAdControllers)
			{
				AdnetworkPlacement adnetworkPlacement = null;
				foreach (AdnetworkPlacement adplacement in baseAdController.adnetworkConfig.placements)
				{
					if ((adplacement.adType == AdType.INTERSTITIAL) && adplacement.name.Equals(placement))
					{
						adnetworkPlacement = adplacement;
						break;
					}
				}

				// A controller with no matching interstitial placement is passed over, as in
				// PreloadInterstitial.
				if (adnetworkPlacement == null)
				{
					Debug.LogError("AdNetwork CacheInterstitial Failed to find a placement or no placements defined : " + baseAdController.adNetwork.ToString() + ", at: " + placement);
					continue;
				}
				Debug.Log("AdNetwork IsInterstitialReady: " + baseAdController.adNetwork.ToString());
				// The first ready controller in priority order wins, so a lower-priority network
				// shows when the higher ones are not ready.
				if (baseAdController.IsInterstitialReady(adnetworkPlacement))
				{
					Debug.Log("AdNetwork Ready: " + baseAdController.adNetwork.ToString());
					baseAdController.ShowInterstitial(placement);
					available = true;
					break;
				}
			}
		}
		if (!available)
		{
			ProcessRequest(placement);
		}
		return available;
	}

	/// <summary>
	/// Follows the same steps as ShowInterstitial, using the reward video placements and readiness
	/// check.
	/// </summary>
	public bool ShowRewardBasedVideo(string placement)
	{
		Debug.Log("ShowRewardBasedVideo");
		bool available = false;
		if (processing)
		{
			Debug.Log("AdNetwork ShowRewardBasedVideo Processing");
			return false;
		}
		if (adsControllerDict.ContainsKey(placement))
		{
			if (adsControllerQueueDict.ContainsKey(placement))
			{
				Queue<BaseAdController> rewardQueue = adsControllerQueueDict[placement];
				if (rewardQueue != null && rewardQueue.Count > 0)
				{
					Debug.Log("Adnetwork Reward Processing");
					return available;
				}
			}

			List<BaseAdController> rewardVideoAdControllers = adsControllerDict[placement];

			foreach (BaseAdController baseAdController in rewardVideoAdControllers)
			{
				Debug.Log("Adnetwork Playing Reward Video: " + baseAdController.adNetwork + ", priority : " + baseAdController.rewardVideoPriority);
				AdnetworkPlacement adnetworkPlacement = null;
				foreach (AdnetworkPlacement adplacement in baseAdController.adnetworkConfig.placements)
				{
					if ((adplacement.adType == AdType.REWARD_VIDEO) && adplacement.name.Equals(placement))
					{
						adnetworkPlacement = adplacement;
						break;
					}
				}

				if (adnetworkPlacement == null)
				{
					Debug.Log("AdNetwork CacheRewardedVideo Failed to find a placement or no placements defined  :" + baseAdController.adNetwork.ToString() + ", at: " + placement);
					continue;
				}
				if (baseAdController.IsRewardVideoReady(adnetworkPlacement))
				{
					baseAdController.ShowRewardBasedVideo(placement);
					available = true;
					break;
				}
			}
		}

		Debug.Log("available: " + available);
		if (!available)
		{
			ProcessRequest(placement);
		}
		return available;
	}

	/// <summary>
	/// Shows from the first active controller whose banner is loaded. The list is empty before any
	/// banner request, so the first call always rebuilds the queue and preloads at the last
	/// position used, with autoShow set so that the first network to cache shows it.
	/// </summary>
	public void ShowBanner(string placement)
	{
		bool available = false;
		bannerEnabled = true;
		foreach (BaseAdController baseAdController in bannerAdControllers)
		{
			if (baseAdController.bannerActive)
			{
				if (baseAdController.IsBannerLoaded(placement))
				{
					baseAdController.ShowBanner(placement, false);
					available = true;
					break;
				}
			}
		}
		if (!available)
		{
			ProcessBannerAds();
			PreloadBanner(placement, bannerAtTop, true);
		}
	}

	/// <summary>
	/// Only controllers still marked bannerActive are told to hide.
	/// </summary>
	public void HideBanner()
	{
		bannerEnabled = false;
		foreach (BaseAdController baseAdController in bannerAdControllers)
		{
			if (baseAdController.bannerActive)
			{
				baseAdController.HideBanner();
			}
		}
	}

	public void HideBanner(string placement)
	{
		bannerEnabled = false;
		foreach (BaseAdController baseAdController in bannerAdControllers)
		{
			if (baseAdController.bannerActive)
			{
				baseAdController.HideBanner(placement);
			}
		}
	}

	public void DestroyBanner()
	{
		bannerEnabled = false;
		foreach (BaseAdController baseAdController in bannerAdControllers)
		{
			if (baseAdController.bannerActive)
			{
				baseAdController.DestroyBanner();
			}
		}
	}

	/// <summary>
	/// Shows at once only when autoShow is set and an active top banner is already loaded.
	/// Otherwise it hides the placement, rebuilds the banner queue and preloads from the highest
	/// priority.
	/// </summary>
	public void ShowBannerAtTop(string placement, bool autoShow = false)
	{
		bannerAtTop = true;
		bannerEnabled = true;
		foreach (BaseAdController baseAdController in bannerAdControllers)
		{
			if (baseAdController.bannerActive && baseAdController.IsBannerAtTop(placement))
			{
				if (baseAdController.IsBannerLoaded(placement) && autoShow)
				{
					baseAdController.ShowBanner(placement, false);
					return;
				}
			}
		}
		HideBanner(placement);
		// HideBanner just cleared bannerEnabled; it is set again so that OnBannerCached can still
		// auto-show the banner being preloaded.
		bannerEnabled = true;
		ProcessBannerAds();
		PreloadBanner(placement, bannerAtTop, autoShow);
	}

	public void ShowBannerAtBottom(string placement, bool autoShow = false)
	{
		bannerAtTop = false;
		bannerEnabled = true;
		foreach (BaseAdController baseAdController in bannerAdControllers)
		{
			if (baseAdController.bannerActive && baseAdController.IsBannerAtBottom(placement))
			{
				if (baseAdController.IsBannerLoaded(placement) && autoShow)
				{
					baseAdController.ShowBanner(placement, false);
					return;
				}
			}
		}
		HideBanner(placement);
		bannerEnabled = true;
		ProcessBannerAds();
		PreloadBanner(placement, bannerAtTop, autoShow);
	}

	/// <summary>
	/// Takes the next controller off the placement's queue. With no matching placement config it
	/// skips on; a ready ad is treated as cached at once; a not-ready autoCached placement is
	/// skipped; otherwise it asks the controller to cache and waits for the callback. A placement
	/// with no queue entry does nothing.
	/// </summary>
	void PreloadInterstitial(string placement)
	{
		if (placement != null && adsControllerQueueDict.ContainsKey(placement))
		{
			Queue<BaseAdController> interstitialQueue = adsControllerQueueDict[placement];
			Debug.Log("AdNetwork PreloadInterstitial : " + interstitialQueue.Count);
			if (interstitialQueue != null && interstitialQueue.Count > 0)
			{
				BaseAdController baseAdController = interstitialQueue.Dequeue();
				AdnetworkPlacement adnetworkPlacement = baseAdController.GetAdnetworkByPlacement(placement, AdType.INTERSTITIAL);
				if (adnetworkPlacement == null)
				{
					Debug.LogError("AdNetwork CacheInterstitial Failed to find a placement or no placements defined : " + baseAdController.adNetwork.ToString() + ", at: " + placement);
					PreloadInterstitial(placement);
					return;
				}
				// Set before the ready check, because OnInterstitialCached only advances the chain
				// when the placement equals processingPlacement.
				processingPlacement = placement;
				if (baseAdController.IsInterstitialReady(adnetworkPlacement))
				{
					// The ad is already ready, so the cached handler runs directly; it clears the
					// queue and moves on to the next placement.
					OnInterstitialCached(baseAdController.adNetwork, adnetworkPlacement.name);
				}
				else
				{
					if (adnetworkPlacement.autoCached)
					{
						PreloadInterstitial(placement);
						return;
					}
					baseAdController.CacheInterstitial(adnetworkPlacement);
				}

			}
			else
			{
				// Every controller has been tried without success, so processing moves on to the
				// next queued placement.
				ProcessPlacementQueue();
			}
		}
	}

	/// <summary>
	/// Same flow as PreloadInterstitial, using reward video placements, readiness and caching.
	/// </summary>
	void PreloadRewardVideo(string placement)
	{
		if (placement != null && adsControllerQueueDict.ContainsKey(placement))
		{
			Queue<BaseAdController> rewardQueue = adsControllerQueueDict[placement];

			Debug.Log("***  AdNetwork PreloadRewardVideo placement*** : " + placement + ", count: " + rewardQueue.Count);
			if (rewardQueue != null && rewardQueue.Count > 0)
			{
				BaseAdController baseAdController = rewardQueue.Dequeue();

				Debug.Log("AdNetwork Reward Video AdNetwork: " + baseAdController.adNetwork + ", priority : " + baseAdController.rewardVideoPriority);

				AdnetworkPlacement adnetworkPlacement = baseAdController.GetAdnetworkByPlacement(placement, AdType.REWARD_VIDEO);

				Debug.Log("AdNetwork adnetworkPlacement: " + (adnetworkPlacement != null ? adnetworkPlacement.name : "null"));

				if (adnetworkPlacement == null)
				{
					Debug.LogError("AdNetwork CacheRewardedVideo Failed to find a placement or no placements defined  :" + baseAdController.adNetwork.ToString() + ", at: " + placement);
					PreloadRewardVideo(placement);
					return;
				}
				// Must be set before OnRewardVideoCached can run below, or that handler would not
				// advance the chain.
				processingPlacement = placement;

				if (baseAdController.IsRewardVideoReady(adnetworkPlacement))
				{
					Debug.Log("Reward Video AdNetwork: " + baseAdController.adNetwork + " Ready to play");
					OnRewardVideoCached(baseAdController.adNetwork, adnetworkPlacement.name);
				}
				else
				{
					if (adnetworkPlacement.autoCached)
					{
						PreloadRewardVideo(placement);
						return;
					}
					Debug.Log("AdNetwork caching reward video: " + adnetworkPlacement.name);
					baseAdController.CacheRewardedVideo(adnetworkPlacement);
				}
			}
			else
			{
				ProcessPlacementQueue();
			}
		}
	}

	/// <summary>
	/// Dequeues the next controller, passes over inactive ones and asks an active one to load at
	/// the chosen position. The controller reports back through OnBannerCached or
	/// OnBannerCacheFailed, and the failure path calls this again. An empty queue just stops.
	/// </summary>
	void PreloadBanner(string placement, bool top, bool autoShow = false)
	{

		if (bannerCacheQueue != null && bannerCacheQueue.Count > 0)
		{
			BaseAdController baseAdController = bannerCacheQueue.Dequeue();
			if (baseAdController.bannerActive)
			{
				if (top)
				{
					baseAdController.ShowBannerAtTop(placement, autoShow);
				}
				else
				{
					baseAdController.ShowBannerAtBottom(placement, autoShow);
				}
			}
			else
			{
				PreloadBanner(placement, top, autoShow);
			}
		}
	}

	/// <summary>
	/// The placement is queued again so that another interstitial is preloaded after one has been
	/// shown.
	/// </summary>
	void OnCloseInterstitial(string placement)
	{
		if (onInterstitialClosed != null)
		{
			onInterstitialClosed();
		}
		ProcessRequest(placement);
	}


	/// <summary>
	/// For AdMob it queues the closed placement again, plus every other reward placement that has
	/// been processed before and has no ready controller. Example: A closed, B ready, C not ready
	/// gives A then C. For any other network only the closed placement is queued again.
	/// </summary>
	void OnCloseRewardVideo(AdNetwork adNetwork, string placement, bool rewarded)
	{
		if (onRewardVideoClosed != null)
		{
			onRewardVideoClosed(rewarded);
		}

		if (adNetwork == AdNetwork.ADMOB)
		{
			foreach(PELNODORAdRequest pelnodorAdRequest in pelnodorAdRequests)
			{
				// Matched by name whatever the request's type, and without a break, so every
				// request with this name is queued.
				if(pelnodorAdRequest.placement.Equals(placement))
				{
					placementQueue.Enqueue(pelnodorAdRequest);
				}
				else if(pelnodorAdRequest.adtype==AdType.REWARD_VIDEO)
				{
					if (adsControllerDict.ContainsKey(pelnodorAdRequest.placement))
					{
						List<BaseAdController> rewardVideoAdControllers = adsControllerDict[pelnodorAdRequest.placement];

						if(rewardVideoAdControllers!=null && rewardVideoAdControllers.Count>0)
						{
							bool placementExist = false;
							foreach (BaseAdController baseAdController in rewardVideoAdControllers)
							{
								AdnetworkPlacement adnetworkPlacement = baseAdController.GetAdnetworkByPlacement(pelnodorAdRequest.placement, AdType.REWARD_VIDEO);
								if(adnetworkPlacement != null && baseAdController.IsRewardVideoReady(adnetworkPlacement))
								{
									placementExist = true;
									break;
								}							
							}
							if(!placementExist)
							{
								placementQueue.Enqueue(pelnodorAdRequest);
							}
						}
					}
				}
			}
			if (!processing)
			{
				ProcessPlacementQueue();
			}
		}
		else
		{
			ProcessRequest(placement);
		}
	}

	/// <summary>
	/// Clearing the queue stops fallback to lower-priority networks once one has cached. The banner
	/// is shown only when the request asked for autoShow and no hide or destroy call has come
	/// since.
	/// </summary>
	void OnBannerCached(BaseAdController baseAdController, string placement, bool autoShow = false)
	{
		if (bannerCacheQueue != null)
		{
			bannerCacheQueue.Clear();
		}
		if (autoShow && bannerEnabled)
		{
			baseAdController.ShowBanner(placement, false);
		}
	}

	/// <summary>
	/// Advances the chain only for the placement being processed. Clearing its queue drops the
	/// lower-priority controllers and marks the run as finished for ShowInterstitial. Listeners are
	/// notified of every cache event, including ones for other placements.
	/// </summary>
	private void OnInterstitialCached(AdNetwork adNetwork, string placement)
	{
		if (placement != null && adsControllerQueueDict.ContainsKey(placement))
		{
			if (placement.Equals(processingPlacement))
			{
				processingPlacement = null;
				DebugLog("Interstitial AdNetwork Cached: OnInterstitialCached : " + adNetwork.ToString() + ", placement: " + placement);
				Queue<BaseAdController> interstitialQueue = adsControllerQueueDict[placement];
				if (interstitialQueue != null)
				{
					interstitialQueue.Clear();
					ProcessPlacementQueue();
				}
			}

		}
		if (onInterstitialCached != null)
		{
			onInterstitialCached(adNetwork, placement, GetInterPriorityByAdNetwork(adNetwork));
		}
	}

	/// <summary>
	/// Failures for any placement other than the one being processed are ignored; otherwise the
	/// next controller in the queue is tried.
	/// </summary>
	private void OnInterstitialCacheFailed(AdNetwork adNetwork, string placement)
	{
		if (placement.Equals(processingPlacement))
		{
			// Cleared here; PreloadInterstitial sets it again if it tries another controller.
			processingPlacement = null;
			DebugLog("*** AdNetwork OnInterstitialCacheFailed : *** adNetwork: " + adNetwork.ToString() + ", placement: " + placement);
			if (onInterstitialCacheFailed != null)
			{
				onInterstitialCacheFailed(adNetwork, placement, GetInterPriorityByAdNetwork(adNetwork));
			}
			PreloadInterstitial(placement);
		}
	}

	/// <summary>
	/// Same rules as OnInterstitialCached, applied to the reward video queue and listeners.
	/// </summary>
	void OnRewardVideoCached(AdNetwork adNetwork, string placement)
	{
		if (placement != null && adsControllerQueueDict.ContainsKey(placement))
		{
			if (placement.Equals(processingPlacement))
			{
				processingPlacement = null;
				DebugLog("Reward AdNetwork Cached: OnRewardVideoCached : " + adNetwork.ToString() + ", placement: " + placement);
				Queue<BaseAdController> rewardQueue = adsControllerQueueDict[placement];
				if (rewardQueue != null)
				{
					rewardQueue.Clear();
					ProcessPlacementQueue();
				}
			}
		}
		if (onRewardVideoCached != null)
		{
			onRewardVideoCached(adNetwork, placement, GetRewardPriorityByAdNetwork(adNetwork));
		}
	}

	/// <summary>
	/// Same rules as OnInterstitialCacheFailed, trying the next reward video controller.
	/// </summary>
	void OnRewardVideoCacheFailed(AdNetwork adNetwork, string placement)
	{
		if (placement.Equals(processingPlacement))
		{
			processingPlacement = null;
			DebugLog("*** AdNetwork OnRewardVideoCacheFailed :*** " + placement);
			if (onRewardVideoCacheFailed != null)
			{
				onRewardVideoCacheFailed(adNetwork, placement, GetRewardPriorityByAdNetwork(adNetwork));
			}
			PreloadRewardVideo(placement);
		}
	}

	/// <summary>
	/// Tries the next network left in bannerCacheQueue.
	/// </summary>
	void OnBannerCacheFailed(string placement, bool top, bool autoShow = false)
	{
		PreloadBanner(placement, top, autoShow);
	}

	void OnInterstitialOpened()
	{
		if (onInterstitialOpened != null)
		{
			onInterstitialOpened();
		}

	}

	void OnRewardVideoOpened()
	{
		if (onRewardVideoStarted != null)
		{
			onRewardVideoStarted();
		}
	}

	/// <summary>
	/// Stores the dictionaries as given. They take effect only at the next ProcessInterstitial,
	/// ProcessRewardVideo or ProcessBannerAds, not on queues already built; passing null for a type
	/// leaves that type's priorities as they are.
	/// </summary>
	public void UpdatePriorities(Dictionary<AdNetwork, AdPriority> interPriorities, Dictionary<AdNetwork, AdPriority> rewardPriorities, Dictionary<AdNetwork, AdPriority> bannerPriorities)
	{
		updatedInterPriorities = interPriorities;
		updatedRewardPriorities = rewardPriorities;
		updatedBannerPriorities = bannerPriorities;
	}

	/// <summary>
	/// Writes the priority and active flag onto each controller whose network is a key in the
	/// dictionary; the other controllers are left untouched.
	/// </summary>
	void ProcessPriorities(Dictionary<AdNetwork, AdPriority> updatedPriorities, List<BaseAdController> adControllers, AdType adType)
	{
		if (updatedPriorities != null)
		{
			foreach (BaseAdController baseAdController in adControllers)
			{
				if (updatedPriorities.ContainsKey(baseAdController.adNetwork))
				{
					switch (adType)
					{
						case AdType.INTERSTITIAL:
							baseAdController.interstitialPriority = updatedPriorities[baseAdController.adNetwork].priority;
							baseAdController.interstitialActive = updatedPriorities[baseAdController.adNetwork].active;
							break;
						case AdType.REWARD_VIDEO:
							baseAdController.rewardVideoPriority = updatedPriorities[baseAdController.adNetwork].priority;
							baseAdController.rewardActive = updatedPriorities[baseAdController.adNetwork].active;
							break;
						case AdType.BANNER:
							baseAdController.bannerPriority = updatedPriorities[baseAdController.adNetwork].priority;
							baseAdController.bannerActive = updatedPriorities[baseAdController.adNetwork].active;
							break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Queues only the first request whose placement matches; an unknown placement queues nothing,
	/// but processing is still started if it is idle. While processing is set, the request waits
	/// its turn.
	/// </summary>
	private void ProcessRequest(string placement)
	{
		Debug.Log("ProcessRequest: "+ placement);
		foreach (PELNODORAdRequest pelnodorAdRequest in pelnodorAdRequests)
		{
			if(pelnodorAdRequest.placement.Equals(placement))
			{
				placementQueue.Enqueue(pelnodorAdRequest);
				break;
			}
		}
		Debug.Log("ProcessRequest: " + placementQueue.Count + ", processing: "+processing);
		if (!processing)
		{
			ProcessPlacementQueue();
		}
	}

	/// <summary>
	/// The listener runs before processing starts. ProcessInterstitial and ProcessRewardVideo apply
	/// overrides after their delay, so a listener that calls UpdatePriorities here affects this
	/// run.
	/// </summary>
	void OnFirebaseConfigLoadSuccess()
	{
		Debug.Log("Firebase RemoteConfig Success");
		if (onFirebaseSuccess!=null)
		{
			onFirebaseSuccess();
		}
		// Failure also starts processing, so ads load with the priorities already held; a run
		// that a show call already started goes on alone.
		if (!processing)
		{
			ProcessPlacementQueue();
		}
	
	}
	void OnFirebaseConfigLoadFalure()
	{
		if (onFirebaseFailed != null)
		{
			onFirebaseFailed();
		}
		Debug.Log("Firebase RemoteConfig Failure");
		if (!processing)
		{
			ProcessPlacementQueue();
		}
	}

	/// <summary>
	/// Only notifies listeners; the queue keeps waiting for a success or failure callback.
	/// </summary>
	void OnFirebaseConfigLoadPending()
	{
		if (onFirebasePending != null)
		{
			onFirebasePending();
		}
		Debug.Log("Firebase RemoteConfig Pending");
		
	}

	void DebugLog(string msg)
	{
		Debug.Log("PELNODORAdManager: " + msg);
	}
}
