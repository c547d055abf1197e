/*
 * Applies the stored language choice at startup and lets callers switch it later. SetLanguage
 * passes the code to LocalizationManager and then calls Change on every StartingObj entry. Awake
 * publishes the instance through the static Insatance property.
 */
using UnityEngine;

public class TranningLanguageManager : MonoBehaviour {

    public Language[] G;
    public Language[] StartingObj;

    public static TranningLanguageManager Insatance { get; set; }


    void Awake()
    {
        Insatance = this;
    }
    /// <summary>
    /// A missing or empty "SLanguageL" falls back to "EN".
    /// </summary>
    void Start()
    {
        if (!PlayerPrefs.HasKey("SLanguageL"))
        {
            SetLanguage("EN");
        }
        else
        {
            if (string.IsNullOrEmpty(PlayerPrefs.GetString("SLanguageL")))
            {
                SetLanguage("EN");
            }
            else
            {
                SetLanguage(PlayerPrefs.GetString("SLanguageL"));
            }
        }
        for (int i = 0; i < StartingObj.Length; i++)
        {
            StartingObj[i].Change();
        }
    }

    /// <summary>
    /// Each call refreshes all StartingObj entries right after LocalizationManager switches, so
    /// they follow the new language.
    /// </summary>
    public void SetLanguage(string Lang)
    {
        LocalizationManager.instance.SetLang(Lang);
        for (int i = 0; i < StartingObj.Length; i++)
        {
            StartingObj[i].Change();
        }
    }
}
