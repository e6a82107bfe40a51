// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager (not Unity's code; written from the game's calls). Scenes are the builders registered with EngineHost.
namespace UnityEngine.SceneManagement
{
	public class SceneManager
	{
		// Loads at the end of the current frame.
		public static void LoadScene(string sceneName)
		{
			EngineHost.pendingScene = sceneName;
		}
	}
}
