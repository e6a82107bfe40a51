// Stand-in for the Facebook Unity SDK (not the SDK's code; the empty types the game's interface files name).
namespace Facebook.Unity
{
	public interface IResult
	{
	}

	public class AccessToken
	{
	}

	public interface IFacebookResultHandler
	{
	}

	public class ResultContainer
	{
	}
}
