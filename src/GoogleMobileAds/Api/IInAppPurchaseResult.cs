/*
 * A completed purchase, identified by its product id, that can be finished.
 */
namespace GoogleMobileAds.Api
{
  public interface IInAppPurchaseResult
  {
    void FinishPurchase();

    string ProductId { get; }
  }
}
