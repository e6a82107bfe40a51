using System;
using System.Collections.Generic;

/// <summary>
/// The priority lists per ad type. Until the remote config replaces them, every network is listed
/// in AdNetwork order, and banners are on only for the networks whose controllers load banners.
/// </summary>
[Serializable]
public class AdsPriorities
{
	public List<AdPriority> interstitialPriorities = DefaultPriorities(false);
	public List<AdPriority> rewardVideoPriorities = DefaultPriorities(false);
	public List<AdPriority> bannerPriorities = DefaultPriorities(true);

	static List<AdPriority> DefaultPriorities(bool banner)
	{
		List<AdPriority> priorities = new List<AdPriority>();
		foreach (AdNetwork adNetwork in Enum.GetValues(typeof(AdNetwork)))
		{
			if (adNetwork == AdNetwork.NONE)
			{
				continue;
			}
			bool active = !banner || adNetwork == AdNetwork.ADMOB || adNetwork == AdNetwork.AUDIENCENETWORK || adNetwork == AdNetwork.APPLOVIN;
			priorities.Add(new AdPriority { name = adNetwork.ToString(), priority = (int)adNetwork, active = active });
		}
		return priorities;
	}
}
