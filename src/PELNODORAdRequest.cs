/// <summary>
/// One placement the ad manager preloads: its ad type and its placement name.
/// </summary>
public class PELNODORAdRequest
{
	public PELNODORAdManager.AdType adtype;
	public string placement;

	public PELNODORAdRequest(PELNODORAdManager.AdType adtype, string placement)
	{
		this.adtype = adtype;
		this.placement = placement;
	}
}
