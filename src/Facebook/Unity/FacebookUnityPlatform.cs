/*
 * Names the platform the Facebook Unity code runs on, with Unknown as the default value.
 */
namespace Facebook.Unity
{
    internal enum FacebookUnityPlatform
    {
        Unknown,
        Android,
        IOS,
        WebGL,
        WebPlayer
    }
}
