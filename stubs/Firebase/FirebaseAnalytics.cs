// Stand-in for the Firebase Analytics SDK (not the SDK's code; written from the game's calls).
using UnityEngine;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static void LogEvent(string name, string parameterName, long parameterValue)
		{
			Debug.Log("Analytics event: " + name + " " + parameterName + "=" + parameterValue);
		}
	}
}
