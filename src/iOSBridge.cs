using UnityEngine;

/// <summary>
/// Placeholder iOS calls that return fixed values.
/// </summary>
public class iOSBridge : MonoBehaviour {

    // Use this for initialization
    void Start () {

        HelloWorldString ();

    }
    /// <summary>
    /// Always returns an empty string.
    /// </summary>
    public static string  GetLanguage()
    {
        return string.Empty;

    }

    /// <summary>
    /// Checks the bundle.
    /// </summary>
    /// <returns><c>true</c>, Bundle Availabe, <c>false</c> otherwise.</returns>
    /// <param name="bundleID">Bundle name.</param>
	public static bool CheckBundle(string bundleID){
        return false;
	}

	public static string HelloWorldString ()
	{
		return string.Empty;
	}
}
