/*
 * Stores a per-object Clicked number in PlayerPrefs under the object's name plus "clicked",
 * reloading it on Start and each enable and writing it in SavedName. CheckPostion keeps the object
 * inside a fixed local rectangle, and Drag swaps the Image sprite between the original and
 * New_Sprite.
 */
using UnityEngine;

public class ButtonResizeSettings : MonoBehaviour {

    public int Clicked;
    public float PositionX;
    public float PositionY;
    public Sprite Previous_Sprite;
    public Sprite New_Sprite;

    // Use this for initialization
    void Start () {
        // The original sprite is captured here so Drag(false) can restore it.
        Previous_Sprite = GetComponent<UnityEngine.UI.Image>().sprite;
        // Objects with the same name share one key; a missing key reads as 0.
        Clicked = PlayerPrefs.GetInt(gameObject.name + "clicked");
    }

    void OnEnable()
    {
        Clicked = PlayerPrefs.GetInt(gameObject.name + "clicked");
    }

    public void SavedName()
    {
        PlayerPrefs.SetInt(gameObject.name + "clicked", Clicked);
    }

    public int NotSavedGame()
    {
        // Returns the stored value, or the current Clicked when nothing is stored yet.
        return PlayerPrefs.GetInt(gameObject.name + "clicked", Clicked);
    }

    public void CheckPostion()
    {
        // Clamps y to [-269, 194] and x to [-550, 550], always resetting z to 0; for example y =
        // 300 becomes 194.
        if (gameObject.transform.localPosition.y > 194)
        {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, 194, 0);
        }
        else if (gameObject.transform.localPosition.y <= -269)
        {
            gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, -269, 0);
        }
        if (gameObject.transform.localPosition.x <= -550)
        {
            gameObject.transform.localPosition = new Vector3(-550, gameObject.transform.localPosition.y, 0);
        }
        else if (gameObject.transform.localPosition.x >= 550)
        {
            gameObject.transform.localPosition = new Vector3(550, gameObject.transform.localPosition.y, 0);
        }
    }

    public void Drag(bool b)
    {
        if (b)
        {
            GetComponent<UnityEngine.UI.Image>().sprite = New_Sprite;
        }
        else
        {
            GetComponent<UnityEngine.UI.Image>().sprite = Previous_Sprite;
        }
    }
}
