/*
 * Queries Android DisplayMetrics through JNI to estimate the screen diagonal in inches and
 * classify the device as a tablet. A lazily created shared instance runs the query once and keeps
 * the results.
 */
using UnityEngine;

public class AndroidUtil : MonoBehaviour {
	private static AndroidUtil androidUtil = null;

	public double size;
	public bool tablet { get; set; }

	public AndroidUtil () {
	}

	/// <summary>
	/// Creates and fills the shared instance on first call only. If Init throws a UnityException
	/// (for example, off Android), the error is logged and the instance is still returned, with
	/// size left at 0 and tablet false.
	/// </summary>
	public static AndroidUtil SharedInstance ()
	{
		if (androidUtil == null) {
			androidUtil = new AndroidUtil ();
			try {
				androidUtil.Init ();
			} catch (UnityException e) {
				UnityEngine.Debug.LogError ("AndroidUtil UE: " + e);
			}
		}

		return androidUtil;
	}

	private void Init() {
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaClass displayMetrics = new AndroidJavaClass("android.util.DisplayMetrics");
		AndroidJavaObject metrics = new AndroidJavaObject ("android.util.DisplayMetrics");
		AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaObject windowManager = currentActivity.Call<AndroidJavaObject>("getWindowManager");
		AndroidJavaObject defaultDisplay = windowManager.Call<AndroidJavaObject> ("getDefaultDisplay");
		defaultDisplay.Call ("getMetrics", metrics);
		float density       = metrics.Get<float>("density");
		int dpi = metrics.Get<int>("densityDpi");
		int height = metrics.Get<int>("heightPixels");
		int width = metrics.Get<int>("widthPixels");
		float scaledDensity = metrics.Get<float>("scaledDensity");
		float xdpi = metrics.Get<float>("xdpi");
		float ydpi = metrics.Get<float>("ydpi");
		// Pixels divided by physical dots per inch gives inches along each axis.
		float depX = width / xdpi;
		float depY = height / ydpi;
		size = Mathf.Sqrt (Mathf.Pow (depX, 2) + Mathf.Pow (depY, 2));
		// Worked example: 1080×1920 px at 400 dpi on both axes gives 2.7 and 4.8 inches, so the
		// diagonal is sqrt(7.29+23.04) ≈ 5.51 and tablet is false. A diagonal of 6 inches or more
		// counts as a tablet.
		tablet = size >= 6;
	}
}
