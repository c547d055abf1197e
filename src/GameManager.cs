using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ObvaTro;

/// <summary>
/// Runs the match on this client: spawns its car, counts the ready players down to kick-off, resets
/// after a goal, shows scores, notifications and the result.
/// </summary>
public class GameManager : MonoBehaviour {

    public static GameManager Instance;

    public GameObject countDown;
    [HideInInspector]
    public int PlayerReadyCount;
    [HideInInspector]
    public string[] splitArray;
    [HideInInspector]
    public bool ballCam = true;
    [HideInInspector]
    public GameObject Ball;
    [HideInInspector]
    public bool gamePause = true;
    [HideInInspector]
    public bool gameOver;

    [SerializeField]
    private Text txt_orangeScore;
    [SerializeField]
    private Text txt_purpleScore;
    [SerializeField]
    private Text txt_notification;
    [SerializeField]
    private GameObject resultPanel;
    [SerializeField]
    private Text txt_result;
    //Spawn points by team, one per player slot
    [SerializeField]
    private Transform[] orangeSpawn;
    [SerializeField]
    private Transform[] purpleSpawn;
    [SerializeField]
    private Transform ballSpawn;
    [SerializeField]
    private AudioClip[] clips;

    private GameObject car;
    private Transform spawn;
    private AudioSource ad;

    void Awake()
    {
        Instance = this;
        ad = GetComponent<AudioSource>();
        // The profile as PlayMan saves it: name, car (0 to 8), then the counters.
        splitArray = AesEncryptor.Decrypt(PlayerPrefs.GetString("GameData", AesEncryptor.Encrypt("Nobbie,0,0,0,0,0,0,0,0"))).Split(',');
    }

    void Start()
    {
        // Blue is shown as purple everywhere, so any other team takes an orange slot.
        Transform[] spawns = orangeSpawn;
        if (PhotonNetwork.player.GetTeam() == PunTeams.Team.blue)
        {
            spawns = purpleSpawn;
        }
        // The slot is the player's place among its own team's players, in the order they joined.
        int slot = 0;
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
        {
            if (p.isLocal)
                break;
            if ((p.GetTeam() == PunTeams.Team.blue) == (spawns == purpleSpawn))
                slot++;
        }
        spawn = spawns[slot % spawns.Length];
        car = PhotonNetwork.Instantiate("Car" + splitArray[1], spawn.position, spawn.rotation, 0);
        TeamScoreUpdate();
        // Every client announces its car once; the last one to be ready starts the countdown.
        FindObjectOfType<ReadyStatusChecker>().Check();
    }

    public void itsBegin()
    {
        StopAllCoroutines();
        StartCoroutine(CountDown());
    }

    public void ChangeCam()
    {
        ballCam = !ballCam;
    }

    IEnumerator CountDown()
    {
        gamePause = true;
        Text txt = countDown.transform.GetChild(0).gameObject.GetComponent<Text>();
        Language lang = countDown.transform.GetChild(0).gameObject.GetComponent<Language>();
        // The localizer is off for the digits and back on for "GO", as in training.
        lang.enabled = false;
        for (int i = 3; i > 0; i--)
        {
            AudioManager(0);
            countDown.SetActive(false);
            txt.text = i.ToString();
            countDown.SetActive(true);
            yield return new WaitForSeconds(1f);
        }
        AudioManager(1);
        countDown.SetActive(false);
        txt.text = "GO";
        lang.Key = "GO";
        lang.enabled = true;
        lang.Change();
        countDown.SetActive(true);
        gamePause = false;
        SpawnBall();
        yield return new WaitForSeconds(1f);
        countDown.SetActive(false);
    }

    /// <summary>
    /// Only the master spawns, and only while no ball is in play.
    /// </summary>
    void SpawnBall()
    {
        if (PhotonNetwork.isMasterClient && Ball == null)
        {
            PhotonNetwork.InstantiateSceneObject("Ball" + PhotonNetwork.room.customProperties["ball"], ballSpawn.position, Quaternion.identity, 0, null);
        }
    }

    public void Goal()
    {
        gamePause = true;
        StopAllCoroutines();
        StartCoroutine(AfterGoal());
    }

    IEnumerator AfterGoal()
    {
        yield return new WaitForSeconds(3f);
        if (gameOver)
        {
            yield break;
        }
        Rigidbody rgb = car.GetComponent<Rigidbody>();
        rgb.velocity = Vector3.zero;
        rgb.angularVelocity = Vector3.zero;
        car.transform.position = spawn.position;
        car.transform.rotation = spawn.rotation;
        // The old ball is gone by now, so the new one is still for its first 3 s, the countdown.
        SpawnBall();
        StartCoroutine(CountDown());
    }

    public void TeamScoreUpdate()
    {
        txt_orangeScore.text = PhotonNetwork.room.customProperties["orange_score"] + "";
        txt_purpleScore.text = PhotonNetwork.room.customProperties["purple_score"] + "";
    }

    /// <summary>
    /// The last character names the colour: p purple, o orange, r red. Text without one is shown
    /// whole in white.
    /// </summary>
    public void GenerateNotification(string text, float seconds)
    {
        Color col = Color.white;
        char c = text.Length > 0 ? text[text.Length - 1] : ' ';
        if (c == 'p')
            col = new Color32(157, 0, 157, 255);
        else if (c == 'o')
            col = new Color32(204, 91, 0, 255);
        else if (c == 'r')
            col = Color.red;
        if (c == 'p' || c == 'o' || c == 'r')
            text = text.Substring(0, text.Length - 1);
        txt_notification.text = text;
        txt_notification.color = col;
        txt_notification.gameObject.SetActive(true);
        CancelInvoke("HideNotification");
        Invoke("HideNotification", seconds);
    }

    void HideNotification()
    {
        txt_notification.gameObject.SetActive(false);
    }

    public void TimeOver()
    {
        gamePause = true;
        gameOver = true;
        StopAllCoroutines();
        countDown.SetActive(false);
        int orange = int.Parse(PhotonNetwork.room.customProperties["orange_score"] + "");
        int purple = int.Parse(PhotonNetwork.room.customProperties["purple_score"] + "");
        string result = "Draw!";
        if (orange > purple)
        {
            result = "Orange Wins!";
        }
        else if (purple > orange)
        {
            result = "Purple Wins!";
        }
        // The English words are the keys of Localization.csv, as the labels' are.
        txt_result.text = LocalizationManager.instance.GetWord(PlayerPrefs.GetString("SLanguageL"), result);
        txt_result.text += "\n" + orange + " - " + purple;
        resultPanel.SetActive(true);
    }

    public void PingChatMessage(string name, string ping)
    {
        FindObjectOfType<LobbyChat>().Message("<color=#ff3333>" + name + " " + LocalizationManager.instance.GetWord(PlayerPrefs.GetString("SLanguageL"), "has a high ping") + " (" + ping + " ms)</color>");
    }

    private void AudioManager(int s)
    {
        ad.clip = clips[s];
        ad.Play();
    }
}
