/*
 * Sets Localization.language once from the device's system language, inside a singleton that
 * survives scene loads and that the instance property can create on demand.
 */
using UnityEngine;
public class CustomLocalization : MonoBehaviour 
{
    private static CustomLocalization m_instance;

    /// <summary>
    /// A duplicate instance destroys its own object, so one CustomLocalization stays across scenes.
    /// </summary>
    void Awake()
    {
        Debug.Log("CustomLocalization Awake");

        if (m_instance == null)
        {
            m_instance = this;
        }
        else if (m_instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        // Each recognised SystemLanguage maps to a language name string, and these strings must
        // match the names Localization uses to look up its text. Simplified and traditional
        // Chinese share one entry.
        if (Application.systemLanguage == SystemLanguage.English)
        {

            Localization.language = "English";
        }
        else if (Application.systemLanguage == SystemLanguage.French)
        {
            Localization.language = "French";
        }
        else if (Application.systemLanguage == SystemLanguage.Portuguese)
        {
            Localization.language = "Portuguese";
        }
        else if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            Localization.language = "Spanish";
        }
		else if (Application.systemLanguage == SystemLanguage.Russian)
		{
			Localization.language = "Russian";
		}
        else if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
		{
			// Every Chinese device, simplified or traditional, gets simplified Chinese.
			Localization.language = "ChineseSimplified";
		}
        else if (Application.systemLanguage == SystemLanguage.Korean)
		{
			Localization.language = "Korean";
		}
        else if (Application.systemLanguage == SystemLanguage.Japanese)
		{
			Localization.language = "Japanese";
		}
        else if (Application.systemLanguage == SystemLanguage.German)
        {
            Localization.language = "German";
        }
        else if (Application.systemLanguage == SystemLanguage.Polish)
		{
			Localization.language = "Polish";
		}
        else if (Application.systemLanguage == SystemLanguage.Thai)
		{
			Localization.language = "Thailand";
		}
        else if (Application.systemLanguage == SystemLanguage.Vietnamese )
		{
			Localization.language = "Vietnamese ";
		}
		else
		{
			// Any system language not matched above falls back to English, the same name the first
			// branch sets.
			Localization.language = "English";
		}
    

        // Logs both the raw system language and the chosen name, so a mismatch between them shows
        // up in the device log.
        Debug.Log("Current languagne is " + Application.systemLanguage);
        Debug.Log("Current languagne of locationlize is is " + Localization.language);

    }

    public static CustomLocalization instance
    {
        get
        {
            if (m_instance == null)
            {
                // Creates a host object on first access when none has registered yet; its Awake
                // then runs the language mapping.
                m_instance = new GameObject("CustomLocalization").AddComponent<CustomLocalization>();
            }

            return m_instance;
        }
    }
}
