/*
 * Samples the Photon ping once a second while online. In the first scene it publishes the value as
 * this player's "ping" property, and the master client in a room averages every player's value
 * into the room's "ping" property. In other scenes it counts high-ping seconds and posts a chat
 * message about them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ping : Photon.MonoBehaviour {

    bool mainMenu;
    int ping;
    int roomPing;
    int counter;

    void Start () {
        if(SceneManager.GetActiveScene().buildIndex == 0)
        {
            mainMenu = true;
        }
        InvokeRepeating("PingUpdate", 0.0f, 1f);
    }

    void PingUpdate()
    {
        if(PhotonNetwork.offlineMode)
        {
            return;
        }
        if (PhotonNetwork.connected)
        {
            ping = PhotonNetwork.GetPing();
            if (mainMenu)
            {
                ExitGames.Client.Photon.Hashtable playerPing = new ExitGames.Client.Photon.Hashtable();
                playerPing.Add("ping", ping);
                PhotonNetwork.player.SetCustomProperties(playerPing, null, false);
                if (PhotonNetwork.inRoom && PhotonNetwork.isMasterClient)
                {
                    List<PhotonPlayer> players = new List<PhotonPlayer>(PhotonNetwork.playerList);
                    // A sum left by a second whose parse threw is not carried on.
                    roomPing = 0;
                    foreach (PhotonPlayer i in players)
                    {
                        // A player with no "ping" property gives an empty string here, and
                        // int.Parse throws on it.
                        roomPing += int.Parse(i.customProperties["ping"] + "");
                    }
                    // Integer average: pings of 40, 55 and 60 give 51.
                    roomPing /= players.Count;
                    ExitGames.Client.Photon.Hashtable roomPingProperty = new ExitGames.Client.Photon.Hashtable();
                    roomPingProperty.Add("ping", roomPing);
                    PhotonNetwork.room.SetCustomProperties(roomPingProperty, null, false);
                    roomPing = 0;
                }
            }
            else
            {
                // counter is not reset when the ping drops, so the message follows the 31st second
                // above 150 ms, whether or not those seconds are consecutive.
                if (ping > 150)
                {
                    counter++;
                    if (counter > 30)
                    {
                        counter = 0;
                        GameManager.Instance.PingChatMessage(PhotonNetwork.player.name, ping + "");
                    }
                }
            }

        }
    }
}
