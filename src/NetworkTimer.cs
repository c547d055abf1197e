/*
 * Counts the match clock down once a second on every client and shows minutes with zero-padded
 * seconds. At each whole minute the master client resyncs everyone through the TimeSync RPC, which
 * also announces the minutes left and, at zero, ends the match through GameManager. The master
 * also publishes the clock as the room's "status" property, and a localized warning appears at ten
 * seconds. Once GameManager reports the game over, the next tick cancels the repeating calls.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NetworkTimer : Photon.MonoBehaviour {

    [SerializeField]
    private Text minuteText;
    [SerializeField]
    private Text secondText;
    [SerializeField]
    private AudioClip[] ui;

    private AudioSource ad;

    private int Minutes;
    private int Seconds;
    private int sec;

    /// <summary>
    /// This character is appended to every notification: 'o' by default, 'p' for the blue team.
    /// </summary>
    private char team = 'o';

    void Awake()
    {
        // matchTime is read as whole minutes; a value that does not parse as an int throws here.
        Minutes = int.Parse(PhotonNetwork.room.customProperties["matchTime"] + "");
        Seconds = Minutes * 60;
        minuteText.text = Minutes + "";
        secondText.text = "00";
        ad = GetComponent<AudioSource>();
        if (PhotonNetwork.player.GetTeam() == PunTeams.Team.blue)
        {
            team = 'p';
        }
    }

	// Use this for initialization
	void Start () {
        InvokeRepeating("Timer", 0f, 1);
	}

    public void Go()
    {
        InvokeRepeating("Timer", 0f, 1);
    }

    void Timer()
    {
        if(!GameManager.Instance.gameOver)
        {

            if (Seconds > 0)
            {
                Seconds--;
                // Example: 125 drops to 124, which gives Minutes 2 and sec 4, shown as "2" and
                // "04".
                Minutes = Seconds / 60;
                minuteText.text = Minutes + "";

                sec = Seconds - 60 * Minutes;
                if (sec > 9)
                {
                    secondText.text = sec + "";
                }
                else
                {
                    secondText.text = "0" + sec;
                }
                if (PhotonNetwork.isMasterClient)
                {
                    // This also fires when the count reaches 0, and that RPC ends the match on
                    // every client.
                    if (Seconds % 60 == 0)
                    {
                        // PhotonTargets.All includes the master, so its own TimeSync runs too.
                        photonView.RPC("TimeSync", PhotonTargets.All, Seconds);
                    }
                }
                if (Seconds == 10)
                {
                    // An unset or unlisted language shows no warning.
                    string lang = PlayerPrefs.GetString("SLanguageL");
                    if (lang == "EN")
                    {
                        GameManager.Instance.GenerateNotification("10 Seconds Left!"+ team.ToString(), 2f);
                    }
                    else if (lang == "ES")
                    {
                        GameManager.Instance.GenerateNotification("10 segundos a la izquierda!"+ team.ToString(), 2f);
                    }
                    else if (lang == "FR")
                    {
                        GameManager.Instance.GenerateNotification("10 secondes à gauche!" + team.ToString(), 2f);
                    }
                    else if (lang == "PR")
                    {
                        GameManager.Instance.GenerateNotification("10 Segundos à esquerda!" + team.ToString(), 2f);
                    }
                    else if (lang == "DU")
                    {
                        GameManager.Instance.GenerateNotification("10 Seconden over!" + team.ToString(), 2f);
                    }
                    else if (lang == "IT")
                    {
                        GameManager.Instance.GenerateNotification("10 Secondi a sinistra!" + team.ToString(), 2f);
                    }
                }
                if (PhotonNetwork.isMasterClient)
                {
                    ExitGames.Client.Photon.Hashtable roomStatus = new ExitGames.Client.Photon.Hashtable();
                    // Other players can read the clock text here, such as "1:05".
                    roomStatus.Add("status", minuteText.text + ":" + secondText.text);
                    PhotonNetwork.room.SetCustomProperties(roomStatus, null, false);
                }
            }
            else
            {
                // Reached on the tick after Seconds hits 0. It sets gameOver but does not call
                // TimeOver; only TimeSync(0) does that.
                GameManager.Instance.gameOver = true;
            }
        }
        else
        {
            // With no name given, CancelInvoke stops every repeating call on this component,
            // including a second Timer loop started by Go.
            CancelInvoke();
        }
    }

    [PunRPC]
    void TimeSync(int s)
    {
        // Replaces the local count with the master's, which removes drift built up since the last
        // sync.
        Seconds = s;
        if (s != 0)
        {
            string lang = PlayerPrefs.GetString("SLanguageL");
            if (lang == "EN")
            {
                // With 120 seconds this shows "2 Minute Left!" plus the team character.
                GameManager.Instance.GenerateNotification((Seconds / 60) + " Minute Left!" + team.ToString(), 2f);
            }
            else if (lang == "ES")
            {
                 GameManager.Instance.GenerateNotification((Seconds / 60) + " Minuto a la izquierda!" + team.ToString(), 2f);
            }
            else if (lang == "FR")
            {
	            GameManager.Instance.GenerateNotification((Seconds / 60) + " Minute gauche!" + team.ToString(), 2f);
            }
            else if (lang == "PR")
            {
	            GameManager.Instance.GenerateNotification((Seconds / 60) + " Minuto esquerda!" + team.ToString(), 2f);
            }
            else if (lang == "DU")
            {
	            GameManager.Instance.GenerateNotification((Seconds / 60) + " Minuut links!" + team.ToString(), 2f);
            }
            else if (lang == "IT")
            {
	            GameManager.Instance.GenerateNotification((Seconds / 60) + " Sinistra Minuto!" + team.ToString(), 2f);
            }
        }
        else
        {
            if (s == 0)
            {
                GameManager.Instance.gameOver = true;
                Minutes = 0;
                Seconds = 0;
                minuteText.text = "0";
                secondText.text = "00";
                // This runs even when the local Timer already set gameOver on reaching zero.
                GameManager.Instance.TimeOver();
            }
        }
    }

    public void AudioManager(int i)
    {
        // i must be a valid index into ui; any other value throws.
        ad.clip = ui[i];
        ad.Play();
    }
}
