/*
 * Holds the chosen language as both an enum and an index and keeps one instance in a static field.
 * It restores the choice from PlayerPrefs at startup and toggles and saves it on request.
 */
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
    public enum TypeOfLanguage
    {
        Eng, Kor
    };

    public TypeOfLanguage currentLanguage;
    public int languageNum;

    /// <summary>
    /// The first instance to run Awake claims this field; later copies destroy their GameObject.
    /// </summary>
    public static LocalizationManager instance = null;

    public Font[] font;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }

        // A stored 0 means English, any other stored value means Korean, and a missing key
        // defaults to English.
        if (PlayerPrefs.HasKey("LanguageType"))
        {
            if (PlayerPrefs.GetInt("LanguageType") == 0)
            {
                languageNum = 0;
                currentLanguage = TypeOfLanguage.Eng;
            }
            else
            {
                languageNum = 1;
                currentLanguage = TypeOfLanguage.Kor;
            }
        }
        else
        {
            languageNum = 0;
            currentLanguage = TypeOfLanguage.Eng;
        }
    }

    /// <summary>
    /// Flips between the two languages and writes the new index to PlayerPrefs so the next Awake
    /// restores it.
    /// </summary>
    public void ChangeLanguage()
    {
        if (currentLanguage == TypeOfLanguage.Eng)
        {
            currentLanguage = TypeOfLanguage.Kor;
            PlayerPrefs.SetInt("LanguageType", 1);
            languageNum = 1;
        }
        else
        {
            currentLanguage = TypeOfLanguage.Eng;
            PlayerPrefs.SetInt("LanguageType", 0);
            languageNum = 0;
        }
    }
}
