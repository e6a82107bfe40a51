/*
 * Receives the result containers for app invites, deferred app links and token refreshes on
 * mobile, on top of the general handler.
 */
namespace Facebook.Unity.Mobile
{
  internal interface IMobileFacebookResultHandler : IFacebookResultHandler
  {
    void OnAppInviteComplete(ResultContainer resultContainer);

    void OnFetchDeferredAppLinkComplete(ResultContainer resultContainer);

    void OnRefreshCurrentAccessTokenComplete(ResultContainer resultContainer);
  }
}
