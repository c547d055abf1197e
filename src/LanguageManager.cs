/*
 * Applies a language to the UI: it sets the language in LocalizationManager, refreshes the
 * assigned Language labels and highlights the icon whose GameObject name matches the language
 * code. Awake publishes this instance through a static property. Start reads the saved
 * "SLanguageL" preference, falling back to "EN", and applies it through SetLanguage. It then
 * refreshes the labels and icons again and activates ConnectionSprite and then NetMan.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LanguageManager : MonoBehaviour
{
    [SerializeField]
    public Language[] G;
    [SerializeField]
    public Language[] StartingObj;
    [SerializeField]
    public Language L;
    [SerializeField]
    public GameObject ConnectionSprite;
    [SerializeField]
    public GameObject NetMan;
    [SerializeField]
    public Language txt_setiing;
    [SerializeField]
    public Language txt_Region;
    [SerializeField]
    public GameObject[] SelectedIcon;
    /// <summary>
    /// Set in Awake to the instance that woke most recently. It is null before any Awake has run.
    /// </summary>
    public static LanguageManager Insatance
    {
        get;   set;

    }


    void Awake()
    {
        Insatance = this;

    }
    // Use this for initialization
    void Start()
    {
        // Every icon starts unselected: hidden, its parent at scale 1 and the parent's Outline
        // off. Each parent needs an Outline component.
        for (int i = 0; i < SelectedIcon.Length; i++)
        {

            SelectedIcon[i].SetActive(false);
            SelectedIcon[i].gameObject.transform.parent.localScale = new Vector3(1, 1, 1);
            SelectedIcon[i].gameObject.transform.parent.GetComponent<Outline>().enabled = false;

        }
        // With no saved language (or an empty one), "EN" is the default.
        if (!PlayerPrefs.HasKey("SLanguageL"))
        {
            SetLanguage("EN");
        }
        else if (string.IsNullOrEmpty(PlayerPrefs.GetString("SLanguageL")))
        {
            SetLanguage("EN");
        }
        else
        {

            SetLanguage(PlayerPrefs.GetString("SLanguageL"));
        }
        Debug.Log("Locaman	" + PlayerPrefs.GetString("SLanguageL"));
        for (int i = 0; i < StartingObj.Length; i++)
        {
            StartingObj[i].Change();
        }
        L.Change();
        ConnectionSprite.SetActive(true);
        // With no saved key, this is an empty string, so no icon matches and every icon stays
        // unselected.
        string selctedname = PlayerPrefs.GetString("SLanguageL");
        for (int i = 0; i < SelectedIcon.Length; i++)
        {
            if (SelectedIcon[i].name == selctedname)
            {
                SelectedIcon[i].SetActive(true);
                SelectedIcon[i].gameObject.transform.parent.localScale = new Vector3(1.1f, 1.1f, 1);
                SelectedIcon[i].gameObject.transform.parent.GetComponent<Outline>().enabled = true;
            }
            else
            {
                SelectedIcon[i].SetActive(false);
                SelectedIcon[i].gameObject.transform.parent.localScale = new Vector3(1, 1, 1);
                SelectedIcon[i].gameObject.transform.parent.GetComponent<Outline>().enabled = false;
            }
        }
        txt_setiing.Change();
        txt_Region.Change();
        NetMan.SetActive(true);
    }


    /// <summary>
    /// Language.Change looks words up with the language stored under "SLanguageL", and this method
    /// does not write that preference.
    /// </summary>
    public void  SetLanguage(string Lang)
    {
        
        LocalizationManager.instance.SetLang(Lang);
       
        for (int i = 0; i < StartingObj.Length; i++)
        {
            StartingObj[i].Change();
        }
        L.Change();
        // ConnectionSprite must carry a Language component. Its text is refreshed before the
        // object is shown.
        ConnectionSprite.GetComponent<Language>().Change();
        ConnectionSprite.SetActive(true);
        for (int i = 0; i < SelectedIcon.Length; i++)
        {
            // Icons must be named exactly like language codes, such as "EN". A match scales its
            // parent to 1.1 in x and y and turns its Outline on.
            if (SelectedIcon[i].name == Lang)
            {
                SelectedIcon[i].SetActive(true);
                SelectedIcon[i].gameObject.transform.parent.localScale = new Vector3(1.1f, 1.1f, 1);
                SelectedIcon[i].gameObject.transform.parent.GetComponent<Outline>().enabled = true;
            }
            else
            {
                SelectedIcon[i].SetActive(false);
                SelectedIcon[i].gameObject.transform.parent.localScale = new Vector3(1, 1, 1);
                SelectedIcon[i].gameObject.transform.parent.GetComponent<Outline>().enabled = false;
            }
        }
        txt_setiing.Change();
        txt_Region.Change();
    }
}
