/*
 * Holds the ad and cross-promo settings in static fields, counts launches, and downloads a remote
 * settings file that overrides them. Awake does its PlayerPrefs read, increment and write only
 * once per process, guarded by the static isInitial flag. Start then downloads the file, saves it
 * under persistentDataPath and parses it line by line. A Banner block fills CustomCrossPromo's
 * list strings and calls initCrossPromo, which uses the GamePlayCount already raised here.
 */
using UnityEngine;
using System.Collections;
using System.IO;
public class Data_CrossPromo : MonoBehaviour
{
    public static int ADCount = 6;
    public static int ADSeconds = 45;
    public static int ADVideoCount = 5;
    public static int GamePlayCount = 0;
    public static int Set_InHouseGameOverCount = 1;

    public static bool isInitial=true;

    private	WWW www;
	string path;

    void Awake()
    {
        // The static flag survives scene reloads, so an instance created later does not count
        // another launch.
        if (isInitial == false)
            return;

        Read_Data();
        GamePlayCount += 1;
        Write_Data();

        isInitial = false;
        
    }
    void Start()
    {
        StartCoroutine("LoadSetting");
    }

    IEnumerator LoadSetting()
    {

        www = new WWW(Custom_ID.SettingPath_Android);
        yield return www;

        path = Path.Combine(Application.persistentDataPath, "SettingsCrossPromo.txt");
		// The downloaded bytes are written to disk and read back, so the file is replaced on every
		// launch.
		File.WriteAllBytes(path, www.bytes);
        using StreamReader reader = new StreamReader(path);
        while (!reader.EndOfStream)
        {

            // Each setting is a key line, one ignored line, then a value line; int.Parse throws on
            // a non-numeric value, which ends the coroutine.
            string data = reader.ReadLine();
            if (data == "ADSeconds")
            {
                reader.ReadLine();
                ADSeconds = int.Parse(reader.ReadLine());
            }
            else if (data == "ADVideoCount")
            {
                reader.ReadLine();
                ADVideoCount = int.Parse(reader.ReadLine());
            }
            else if (data == "ADCount")
            {
                reader.ReadLine();
                ADCount = int.Parse(reader.ReadLine());
            }
            else if (data == "Set_InHouseGameOverCount")
            {
                reader.ReadLine();
                Set_InHouseGameOverCount = int.Parse(reader.ReadLine());
            }
            else if (data == "Banner")
            {
                // After one ignored line come five lines in a fixed order: image links, redirects,
                // frequencies, bundle ids and priority indexes, followed by three ignored lines.
                reader.ReadLine();

                CustomCrossPromo.imagelinkString = reader.ReadLine();
                CustomCrossPromo.reDirectString = reader.ReadLine();
                CustomCrossPromo.frequencyString = reader.ReadLine();
                CustomCrossPromo.BundleidString = reader.ReadLine();
                CustomCrossPromo.IndexString = reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                reader.ReadLine();
                CustomCrossPromo.instance.initCrossPromo();
            }
        }
        yield return 0;

    }


    public static void Read_Data()
    {
        // The current static values act as defaults, so any key never saved keeps the number
        // compiled into the field.
        ADSeconds = PlayerPrefs.GetInt("ADSeconds", ADSeconds);
        ADVideoCount = PlayerPrefs.GetInt("ADVideoCount", ADVideoCount);
        ADCount = PlayerPrefs.GetInt("ADCount", ADCount);
        GamePlayCount = PlayerPrefs.GetInt("GamePlayCount", GamePlayCount);
        Set_InHouseGameOverCount = PlayerPrefs.GetInt("Set_InHouseGameOverCount", Set_InHouseGameOverCount);
    }
    public static void Write_Data()
    {
        PlayerPrefs.SetInt("ADSeconds", ADSeconds);
        PlayerPrefs.SetInt("ADVideoCount", ADVideoCount);
        PlayerPrefs.SetInt("ADCount", ADCount);
        PlayerPrefs.SetInt("GamePlayCount", GamePlayCount);
        PlayerPrefs.SetInt("Set_InHouseGameOverCount", Set_InHouseGameOverCount);
    }
}
