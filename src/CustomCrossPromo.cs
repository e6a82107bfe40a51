/*
 * Shows one full-screen cross-promotion image per launch. The candidates come from parallel lists
 * separated by semicolons or spaces, which Data_CrossPromo fills from a downloaded settings file
 * before it calls initCrossPromo. Awake restores the rotation state and the last-login time from
 * PlayerPrefs. initCrossPromo drops entries whose package is already installed, picks one by
 * descending priority index and a per-entry show count, and starts a coroutine that downloads its
 * image. When the image arrives the panel fades in and the game pauses; YesClick or NoClick then
 * closes it, and YesClick first opens that entry's redirect link.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Security.Policy;
using System.Linq;
using System.Collections.Generic;

public class CustomCrossPromo : MonoBehaviour
{
    public TweenAlpha croospromoTweenAlpha;
    public UITexture promoTexture;
    /// <summary>
    /// Position of the chosen entry in the parallel arrays, read later by the image coroutine and
    /// by YesClick.
    /// </summary>
    public static int SelectedIndex;
    public static string imagelinkString = string.Empty;
    public static string reDirectString = string.Empty;
    public static string frequencyString = string.Empty;
    public static string BundleidString = string.Empty;
    public static string IndexString = string.Empty;
    /// <summary>
    /// Parallel arrays: position i in each describes the same promoted app, so all of them must
    /// hold the same entries in the same order.
    /// </summary>
    public static string[] imagelinks;
    public static string[] reDirects;
    public static string[] frequencys;
    public static string[] Bundleids;
    public static string[] Indexs;
    /// <summary>
    /// Priority index of the entry whose show count last ran out; -1 means the rotation starts
    /// again from the highest index.
    /// </summary>
    public static int LastIndex = -1;
    /// <summary>
    /// Counts how many times in a row the current entry has been picked, compared against that
    /// entry's frequencys value.
    /// </summary>
    public static int currentFrequency = 1;
    private static CustomCrossPromo m_instance;

    private DateTime currentDate;
    private DateTime oldDate;
    private TimeSpan difference;
    private bool istoShow;

    public static CustomCrossPromo instance
    {
        get
        {
            if (m_instance == null)
            {
                // When no instance has registered yet, a host object is created here; Awake then
                // runs on the new component and keeps it across scenes.
                m_instance = new GameObject("CustomCrossPromo").AddComponent<CustomCrossPromo>();
            }

            return m_instance;
        }
    }

    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
        else if (m_instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        //ads random Show for in-Game
        LastIndex = PlayerPrefs.GetInt("LastIndex", -1);
        currentFrequency = PlayerPrefs.GetInt("currentFrequency", 1);
        currentDate = System.DateTime.Now;
        // The last login is stored as the string form of DateTime.ToBinary; with no saved value
        // the default is now, so the first launch gets a difference near zero.
        oldDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("sysLastLogin", System.DateTime.Now.ToBinary().ToString())));
        difference = currentDate.Subtract(oldDate);
        // Overwritten straight away, so difference measures the gap since the previous launch.
        PlayerPrefs.SetString("sysLastLogin", System.DateTime.Now.ToBinary().ToString());
    }

    /// <summary>
    /// Android-only lookup through JNI: it fetches the installed package list from the current
    /// activity's PackageManager and scans it for an exact package name, walking the whole list
    /// when there is no match.
    /// </summary>
    bool checkPackageAppIsPresent(string package)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

        AndroidJavaObject installedPackages = packageManager.Call<AndroidJavaObject>("getInstalledPackages", 0);
        int size = installedPackages.Call<int>("size");

        for (int i = 0; i < size; i++)
        {
            AndroidJavaObject value = installedPackages.Call<AndroidJavaObject>("get", i);
            string name = value.Get<string>("packageName");
            if (0 == name.CompareTo(package))
                return true;
        }
        return false;
    }

    public void initCrossPromo()
    {
        if (PlayerPrefs.GetInt("removeads", 0) == 1)
        {
            return;
        }

        // GamePlayCount is raised once per launch in Data_CrossPromo.Awake; with the default
        // threshold of 1, the first launch (count 1) is skipped and the second (count 2) can show
        // a promo.
        if (Data_CrossPromo.GamePlayCount <= Data_CrossPromo.Set_InHouseGameOverCount)
            return;

        istoShow = false;
        // Splitting on both ';' and ' ' with empty entries removed means "a;b c" gives three
        // entries.
        imagelinks = imagelinkString.Split(new Char[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        reDirects = reDirectString.Split(new Char[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        frequencys = frequencyString.Split(new Char[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        Bundleids = BundleidString.Split(new Char[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        Indexs = IndexString.Split(new Char[] { ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);

        // Maps each priority index to its array position, for entries whose app is not installed;
        // Indexs values must be distinct, because Dictionary.Add throws on a repeated key.
        Dictionary<int, int> temDic = new Dictionary<int, int>();

        //check for each package list
        for (int i = 0; i < imagelinks.Length; i++)
        {

            if (!checkPackageAppIsPresent(Bundleids[i]))
            {
                temDic.Add(int.Parse(Indexs[i]), i);

            }

        }

        // After the sort and reverse the order is descending, so position 0 holds the highest
        // eligible priority index.
        List<int> indexList = temDic.Keys.ToList();
        indexList.Sort();
        indexList.Reverse();


        if (indexList.Count == 0)
        {
            return;
        }

        //reset showing after time completed
        if (difference.TotalHours > 9)
        {
            currentFrequency = 1;
            LastIndex = -1;
            PlayerPrefs.SetInt("currentFrequency", 1);
        }

        // With one eligible entry, it is shown on every qualifying launch and the counter stays at
        // 1.
        if (indexList.Count == 1)
        {
            //showing crosspromo only for single link
            currentFrequency = 1;
            istoShow = true;
            SelectedIndex = temDic[indexList[0]];
            PlayerPrefs.SetInt("LastIndex", indexList[0]);
            PlayerPrefs.SetInt("currentFrequency", 1);

        }

        else
        {
            // Example with eligible indexes 3, 2, 1, each with frequency 2: with LastIndex -1,
            // index 3 is shown and the counter goes from 1 to 2 and is saved. On the next launch
            // the counter reaches 3, exceeds 2, resets to 1, and LastIndex 3 is saved. After that,
            // index 2 is shown the same way, then index 1.
            for (int i = 0; i < indexList.Count; i++)
            {
                //first time to open cross promo for none played
                if (LastIndex == -1)
                {
                    istoShow = true;
                    SelectedIndex = temDic[indexList[0]];
                    currentFrequency++;
                    if (currentFrequency > int.Parse(frequencys[SelectedIndex]))
                    {
                        currentFrequency = 1;
                        PlayerPrefs.SetInt("currentFrequency", 1);
                        PlayerPrefs.SetInt("LastIndex", indexList[0]);
                    }
                    else
                        PlayerPrefs.SetInt("currentFrequency", currentFrequency);
                    break;

                }
                //display crosspromo by index with frequency
                else if (indexList[i] < LastIndex)
                {
                    istoShow = true;
                    SelectedIndex = temDic[indexList[i]];
                    currentFrequency++;
                    if (currentFrequency > int.Parse(frequencys[SelectedIndex]))
                    {
                        currentFrequency = 1;
                        PlayerPrefs.SetInt("currentFrequency", 1);
                        PlayerPrefs.SetInt("LastIndex", indexList[i]);
                    }
                    else
                        PlayerPrefs.SetInt("currentFrequency", currentFrequency);
                    break;

                }
            }

            // Reached when no eligible index lies below LastIndex, for example when LastIndex is
            // already the lowest; the highest entry is shown and the saved rotation restarts.
            if (istoShow == false)
            {

                istoShow = true;
                SelectedIndex = temDic[indexList[0]];
                PlayerPrefs.SetInt("LastIndex", -1);
                PlayerPrefs.SetInt("currentFrequency", 1);

            }

        }

        StartCoroutine("starLoadingImage");

    }

    private WWW www;
    IEnumerator starLoadingImage()
    {
        string path = imagelinks[SelectedIndex];

        www = new WWW(path);

        Texture2D tex_BitRadhix = new Texture2D(590, 960, TextureFormat.RGB24, false);

        yield return www;

        // On a download error nothing is shown and the UI camera is left as it was.
        if (www.error == null)
        {
            Game.UI.EnableUICamera();

            www.LoadImageIntoTexture(tex_BitRadhix);
            promoTexture.mainTexture = tex_BitRadhix;
            NGUITools.SetActiveSelf(croospromoTweenAlpha.gameObject, true);
            croospromoTweenAlpha.PlayForward();

            PauseGame();
        }
    }

    public void NoClick()
    {
        // Hides the object two levels above the tween target, which closes the whole promo panel,
        // and drops the texture reference so UnloadUnusedAssets can free it.
        NGUITools.SetActiveSelf(croospromoTweenAlpha.gameObject.transform.parent.parent.gameObject, false);
        promoTexture.mainTexture = null;
        Resources.UnloadUnusedAssets();
        Game.UI.DisableUICamera();

    }
    public void YesClick()
    {
        // Opens the redirect at the same position as the shown image, then closes the panel the
        // same way NoClick does.
        Application.OpenURL(reDirects[SelectedIndex]);
        NGUITools.SetActiveSelf(croospromoTweenAlpha.gameObject.transform.parent.parent.gameObject, false);
        promoTexture.mainTexture = null;
        Resources.UnloadUnusedAssets();
        Game.UI.DisableUICamera();

    }

    /// <summary>
    /// Opens the pause menu only while Game.isPlaying is true.
    /// </summary>
    void PauseGame()
    {
        if (Game.isPlaying)
        { 
            Game.UI.OnPausePressed();
        }
    }
}
