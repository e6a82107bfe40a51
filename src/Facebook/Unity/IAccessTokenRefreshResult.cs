/*
 * A result that also carries the access token from a refresh.
 */
namespace Facebook.Unity
{
  public interface IAccessTokenRefreshResult : IResult
  {
    AccessToken AccessToken { get; }
  }
}
