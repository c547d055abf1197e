using UnityEngine;
using UnityEngine.UI;

/*
 * This is Simple Script to Translate any UI Text component to another Language
 * 
 * Just Add this to any UI Text component in Hierarchy, then in the editor add the appropriate Key that matched the one in the CSV 
 * ,the open the CSV file in Localization folder and add the text trasnslation for the Key you entered.
 * */
public class Language : MonoBehaviour
{
    public string Key;
    // Use this for initialization
    public void OnEnable()
    {
        // Applies the saved language to the manager before lookup, so the text matches the stored
        // choice each time this object is enabled.
        LocalizationManager.instance.SetLang(PlayerPrefs.GetString("SLanguageL"));
        Change();
    }

    //Change Text 
    public void Change()
    {
        string Word;
        // Looks up Key using the language saved under "SLanguageL".
        Word = LocalizationManager.instance.GetWord(PlayerPrefs.GetString("SLanguageL"), Key);
        GetComponent<Text>().text = Word;
    }

}
