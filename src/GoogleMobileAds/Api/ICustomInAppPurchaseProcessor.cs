/*
 * Receives each custom in-app purchase so that it can be processed.
 */
namespace GoogleMobileAds.Api
{
	public interface ICustomInAppPurchaseProcessor
	{
    void ProcessInAppPurchase(ICustomInAppPurchase purchase);
  }
}
