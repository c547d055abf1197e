/*
 * Detects the ball entering this goal's trigger on the master client, adds one to the other
 * colour's score in the room's custom properties, credits the ball's owner for some goals and
 * broadcasts a Goal RPC carrying the owner's name and a code from 0 to 3. Every client then plays
 * the goal sound and destroys the ball. It builds a localized notification from the language
 * preference and the code, spawns a short-lived wave and blasts nearby players away from a point
 * below the goal. Awake must run first, since Goal relies on the cached audio sources and
 * explosion point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using Hashtable = ExitGames.Client.Photon.Hashtable;

#pragma warning disable 618

public class GoalPost : Photon.MonoBehaviour {

    [SerializeField] private GameObject wave; 
    private string lastTouchPlayer;
    private Vector3 explosionPos;
    private AudioSource ad;
    private AudioSource AudianceCherringSound;

    void Awake() {
        // Keeps the goal's x and z but sets y to -30, so the blast comes from below the pitch and
        // throws players upward as well as outward.
        explosionPos = new Vector3(transform.position.x, -30f, transform.position.z);
        ad = GetComponent<AudioSource>();
        // The first child must carry an AudioSource, which plays the cheer.
        AudianceCherringSound = transform.GetChild(0).GetComponent<AudioSource>();
    }
    void OnTriggerEnter(Collider col) {
        // Only the master client scores, so the properties and the RPC are issued once per goal.
        if (col.gameObject.tag == "Ball" && PhotonNetwork.isMasterClient) {
            // A room "ball" value of 4 means the ball uses a MeshCollider, and any other value
            // means a SphereCollider. Disabling that collider stops the ball from re-entering the
            // trigger before the RPC destroys it.
            if ((int.Parse(PhotonNetwork.room.customProperties["ball"].ToString())) == 4) {
                GameManager.Instance.Ball.GetComponent<MeshCollider>().enabled = false;
            } else {
                GameManager.Instance.Ball.GetComponent<SphereCollider>().enabled = false;
            }
            if (gameObject.name == "GoalPostOrange") {
                Hashtable customproperties = new Hashtable();
                // Appending "" turns a missing value into an empty string, so int.Parse throws if
                // the key is absent or not numeric.
                int n = int.Parse(PhotonNetwork.room.customProperties["purple_score"] + "");
                n++;
                customproperties.Add("purple_score", n);
                // Only this one key is sent, so other room properties stay as they are.
                PhotonNetwork.room.SetCustomProperties(customproperties);                
            } else {
                Hashtable customproperties = new Hashtable();
                int n = int.Parse(PhotonNetwork.room.customProperties["orange_score"] + "");
                n++;
                customproperties.Add("orange_score", n);
                PhotonNetwork.room.SetCustomProperties(customproperties);
            }
            // The credited player is the ball's current PhotonView owner, taken when the goal
            // happens.
            PhotonPlayer player = GameManager.Instance.Ball.GetComponent<PhotonView>().owner;
            // Blue players produce codes 0 or 1 and the rest produce 2 or 3. Only codes 0 and 2
            // add a point to the player.
            if (player.GetTeam() == PunTeams.Team.blue) 
            {
                lastTouchPlayer = player.name;
                if (gameObject.name != "GoalPostPurple") {
                    player.AddScore(1);
                photonView.RPC("Goal", PhotonTargets.All, lastTouchPlayer, 0);

                } else {
                    photonView.RPC("Goal", PhotonTargets.All, lastTouchPlayer, 1);
                }
            }
            else 
            {
                lastTouchPlayer = player.name;
                if (gameObject.name != "GoalPostOrange") {
                    player.AddScore(1); 
                    photonView.RPC("Goal", PhotonTargets.All, lastTouchPlayer, 2);
                } else {
                    photonView.RPC("Goal", PhotonTargets.All, lastTouchPlayer, 3);
                }
            }
        }
    }

    /// <summary>
    /// Runs on every client. Code t picks a suffix for the notification, and an unrecognized
    /// language or a t outside 0 to 3 leaves the suffix empty.
    /// </summary>
    [PunRPC]
    void Goal(string s, int t) {
        ad.Play();
        PhotonNetwork.Destroy(GameManager.Instance.Ball.GetComponent<PhotonView>());
        GameManager.Instance.Goal();
        string  lang = PlayerPrefs.GetString("SLanguageL");
        string sn = string.Empty;
        if (lang == "EN")
        {
            if (t == 0) { sn = " Scored!p"; }
            
            else if (t == 1) { sn = " Scored Wrong!r";  }
            
            else if (t == 2) { sn = " Scored!o"; }
            
            else if (t == 3) { sn = " Scored Wrong!r"; }
         }

        else if (lang == "ES")
        {
            if (t == 0) { sn = " anotado!p"; }
            
            else if (t == 1) {sn = " anotó mal!r"; }
            
            else if (t == 2) {sn = " anotado!o"; }
            
            else if (t == 3) { sn = " anotó mal!r"; }
        }
        else if (lang == "FR")
        {
            if (t == 0) {   sn = " marqué!p"; }
            
            else if (t == 1) {   sn = " mal noté!r"; }
            
            else if (t == 2) { sn = " marqué!o"; }
            
            else if (t == 3) { sn = " mal noté!r"; }
        }
        else if (lang == "PR")
        {
            if (t == 0) { sn = " Marcado!p"; }
            
            else if (t == 1) {sn = " Marcado errado!r"; }
            
            else if (t == 2) { sn = " Marcado!o"; }
            
            else if (t == 3) { sn = " Marcado errado!r"; }
        }
        if (lang == "DU")
        {
            if (t == 0) { sn = " scoorde!p"; }
            
            else if (t == 1) {  sn = " Scoorde verkeerd!r"; }
            
            else if (t == 2) {  sn = " scoorde!o"; }
            
            else if (t == 3) {  sn = " Scoorde verkeerd!r"; }
        }
        if (lang == "IT")
        {
            if (t == 0) { sn = " segnato!p"; }
            
            else if (t == 1) { sn = " Segnato sbagliato!r"; }
            
            else if (t == 2) { sn = " segnato!o"; }
            
            else if (t == 3) { sn = " Segnato sbagliato!r"; }
        }

        // For example, s "P1" with language "EN" and t 0 gives "P1 Scored!p".
        string ns = s + sn;

        GameManager.Instance.GenerateNotification(ns, 5);
        GameManager.Instance.TeamScoreUpdate();
        
        // The wave appears at the goal's x and z at height 2 and is removed after 3 seconds.
        Destroy(Instantiate(wave, new Vector3(transform.position.x, 2f, transform.position.z), Quaternion.identity), 3f);
        // The same 500 radius is used to find colliders and for the force falloff. Only objects
        // named exactly "Player" are affected, and their motion is zeroed first so every blast
        // starts from rest.
        Collider[] hitColliders = Physics.OverlapSphere(explosionPos, 500);
        foreach(Collider col in hitColliders) {
            if (col.gameObject.name == "Player") {
                Rigidbody rig = col.GetComponent<Rigidbody>();
                rig.velocity = Vector3.zero;
                rig.angularVelocity = Vector3.zero;
                rig.AddExplosionForce(800000f, explosionPos, 500f);
            }
        }
        // Delays the crowd cheer by 0.1 seconds after the goal sound.
        StartCoroutine(Cheer());
    }
    IEnumerator Cheer()
    {
        yield return new WaitForSeconds(0.1f);
        AudianceCherringSound.Play();
     }
}
