/// <summary>
/// Identifies an advertising network by a fixed numeric code, with NONE as 8.
/// </summary>
public enum AdNetwork
{
	VUNGLE = 1,
	CHARTBOOST = 2,
	ADMOB = 3,
	AUDIENCENETWORK = 4,
	UNITYADS = 5,
	APPLOVIN = 6,
	POKKT = 7,
	NONE = 8
}
