/*
 * Activates the high- or low-quality object once at start, based on the saved "Graphics" setting,
 * which defaults to high.
 */
using UnityEngine;

public class QualitySwitch : MonoBehaviour {
    public GameObject Highquality;
    public GameObject Lowquality;

    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.GetInt("Graphics", 1) == 1)
        {
            Highquality.gameObject.SetActive(true);
        }
        else {
            Lowquality.gameObject.SetActive(true);
        }
    }

	
	
}
