using UnityEngine;
using UnityEngine.UI;
using ObvaTro;

/// <summary>
/// The menu's network manager on NetMan, beside imageDownloader and TextureBuy. It starts
/// disabled; imageDownloader enables it when the textures are ready, and its Start reloads the
/// profile, signs in to play services and connects to the saved region.
/// </summary>
public class NetworkManager : MonoBehaviour {

	public static NetworkManager Instance{ get; set;}

	public int tmpSelectedCar;
	public int MaterialSelect;
	// Price of texture n at [n - 1].
	public int[] CarTexturePrice;
	// The car-selection controls (arrows, select button).
	public GameObject[] CarSelection;
	// Where notifications show; the last GenerateNotification argument picks one.
	public Text[] Notifications;
	// The region list of the menu; DevloperStats walks 1 to 10 without 6 and 7.
	public CloudRegionCode[] Regions;
	public string GameVersion = "1.0";

	Text shown;

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
		ReLoadGame ();
		PlayMan.perform.PlayGamesUtility ();
		ConnectPhoton (PlayerPrefs.GetInt ("Region", 0));
	}

	/// <summary>
	/// Reads the encrypted profile "GameData" (name, car, ...) and takes its car.
	/// </summary>
	public void ReLoadGame ()
	{
		string[] data = AesEncryptor.Decrypt (PlayerPrefs.GetString ("GameData", AesEncryptor.Encrypt ("Nobbie,0,0,0,0,0,0,0,0"))).Split (',');
		tmpSelectedCar = int.Parse (data [1]);
	}

	/// <summary>
	/// Connects to the i-th region of the list and keeps the choice for the next start.
	/// </summary>
	public void ConnectPhoton (int i)
	{
		PlayerPrefs.SetInt ("Region", i);
		PhotonNetwork.ConnectToRegion (Regions [i], GameVersion);
	}

	public void OnOffCarSelection (bool b)
	{
		for (int i = 0; i < CarSelection.Length; i++)
		{
			CarSelection [i].SetActive (b);
		}
	}

	/// <summary>
	/// Shows msg in color on Notifications[place] for time seconds; a newer one replaces it.
	/// </summary>
	public void GenerateNotification (string msg, int time, Color color, int place)
	{
		if (shown != null)
		{
			shown.gameObject.SetActive (false);
		}
		shown = Notifications [place];
		shown.text = msg;
		shown.color = color;
		shown.gameObject.SetActive (true);
		CancelInvoke ("HideNotification");
		Invoke ("HideNotification", time);
	}

	void HideNotification ()
	{
		shown.gameObject.SetActive (false);
	}
}
