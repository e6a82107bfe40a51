/*
 * Serializable data holders for ad setup. Each AdnetworkPlacement ties a placement name and ad
 * type to a network unit id, and each config subclass adds the keys one network needs. PopulateIds
 * in PELNODORAdManager hands each controller the config that matches its adNetwork.
 */
using System;
using UnityEngine;

[Serializable]
public class AdnetworkPlacement
{
	public string name;
	public PELNODORAdManager.AdType adType;
	public string unitId;
	/// <summary>
	/// When set, the manager's preload does not ask a controller whose ad is not ready to cache it,
	/// and moves on to the next controller instead.
	/// </summary>
	public bool autoCached = false;
	public AdnetworkPlacement()
	{
	}
}


[Serializable]
public class AdmobAdConfig : AdnetworkConfig
{
	public string appId;
	public AdmobAdConfig()
	{
	}
}

[Serializable]
public class ApplovinAdConfig : AdnetworkConfig
{
	public string sdkKey;
	public string interstitialZone;
	public string rewardVideoZone;
	public bool zoneActive = false;
	public ApplovinAdConfig()
	{
	}
}

[Serializable]
public class VungleAdConfig : AdnetworkConfig
{
	public string id;
	public VungleAdConfig()
	{
	}
}

[Serializable]
public class UnityAdConfig : AdnetworkConfig
{
	public string gameId;
	public UnityAdConfig()
	{
	}
}

[Serializable]
public class ChartboostAdConfig : AdnetworkConfig
{
	public string appId;
	public string appSignature;
	public ChartboostAdConfig()
	{
	}
}

[Serializable]
public class AudienceNetworkAdConfig : AdnetworkConfig
{
	public AudienceNetworkAdConfig()
	{
	}
}


[Serializable]
public class POKKTAdConfig : AdnetworkConfig
{
	public string appId;
	public string securityKey;
	public POKKTAdConfig()
	{
	}
}
