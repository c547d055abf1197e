/*
 * Collects live player and room counts for a developer readout and a log file. In the Windows
 * editor only, Start schedules UpdateOne every second, which refreshes the Stats text and, while
 * ForceHost is on, claims master client in the current room. DevEnable sets ForceHost from the
 * UiFH toggle. saveall writes a text report of the listed rooms to a file under the data path.
 * playerdatalog turns LEVEL into GOALS and MONEY and then zeroes LEVEL, and Getalldata runs a
 * coroutine that reconnects several times and sums the counts seen on each connection.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class DevloperStats : MonoBehaviour {
    public Text Stats;
    int totalplayers;
    public bool Antikick = true;
    public bool ForceHost;
    public Toggle UiFH;
    public int LEVEL;
    public int GOALS, MONEY;
    string lastroom,mastersname;
	/// <summary>
	/// Copies the toggle state into ForceHost; the next UpdateOne tick acts on it.
	/// </summary>
	public void DevEnable() {

        ForceHost = UiFH.isOn;

    }
	void Start () {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // The first call comes after one second, then one every second; outside the Windows
            // editor UpdateOne never runs.
            InvokeRepeating("UpdateOne", 1, 1);
        }
    }
	void UpdateOne () {
        totalplayers = 0;
            if (PhotonNetwork.inRoom && !PhotonNetwork.isMasterClient && ForceHost) {
                PhotonNetwork.SetMasterClient(PhotonNetwork.player);
            }

        Stats.text = "Total Players Online :" + (PhotonNetwork.countOfPlayers-1) + "\nPlayers In Room: " + (PhotonNetwork.countOfPlayersInRooms) + "\nTotal Room: " + PhotonNetwork.countOfRooms;
    }


    public void saveall()
    {
        print("Saving players");
        string data = "SUPER ROCKET BALL Rooms ON " + DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "   \r\n";

        int number = 0;

        List<RoomInfo> rooms = new List<RoomInfo>(PhotonNetwork.GetRoomList());

        int Custom = 0, Quick = 0;
        foreach (RoomInfo tempRoom in rooms)
        {
            number++;
            string type = string.Empty;
            // Rooms are split by name: a name longer than three characters whose last two
            // characters parse as an integer counts as quick play, and any other name counts as
            // custom. For example "Arena12" ends in "12", so it is Q; "Solo" ends in "lo", so it
            // is C; "ABC" is too short and is C.
            if (tempRoom.name.Length > 3)
            {
                string suffix = tempRoom.name.Substring(tempRoom.name.Length - 2);
                int suffixNumber = 0;
                if (Int32.TryParse(suffix, out suffixNumber))
                {
                    type = "Q";
                    Quick++;
                }
                else
                {
                    type = "C";
                    Custom++;
                }
            }
            else
            {
                type = "C";
                Custom++;
            }


            data += number + ")__" + tempRoom.name + "  " + type + " " + tempRoom.playerCount + " " + "\r\n";

        }
        data += "Total Players Online :" + (PhotonNetwork.countOfPlayers - 1) + "\r\nPlayers In Room: " + (PhotonNetwork.countOfPlayersInRooms) + "\r\nTotal Room: " + PhotonNetwork.countOfRooms;

        data += "\r\nQuickplay:" + Quick + "\r\n";
        data += "Custom Play:" + Custom + "\r\n";
        // Quick rooms are taken as a percent of the server's room count, not of the listed rooms:
        // 3 quick rooms out of 12 gives 25, and custom gets the remaining 75.
        float fp = Quick * 1f / (PhotonNetwork.countOfRooms * 1f);
        fp *= 100f;
        data += "Quick Play %:" + fp + "%\r\n";
        data += "Custom Play %:" + (100f - fp) + "%\r\n";
        // ServerTimestamp in the file name gives each report its own file unless two reports share
        // a timestamp.
        string path = Application.dataPath + "/roomLog_" + PhotonNetwork.ServerTimestamp + ".txt";
        File.WriteAllText(path, data);

        print(data);
    }
    public void playerdatalog() {
        int toballs = 0;
        GOALS = 0;MONEY = 0;

        // From level 17 up, goals grow by 240 for each level above the 1120 of level 17: LEVEL 20
        // gives (20-17)*240+1120 = 1840 goals and 1840*500 = 920000 money. Below 17 the table is
        // indexed by LEVEL-1, so LEVEL 5 gives 120 goals and 60000 money.
        if (LEVEL >= 17)
        {
            toballs += 1120;
            LEVEL -= 17;
            LEVEL *= 240;
            GOALS = LEVEL + toballs;
            MONEY = GOALS * 500;
        }
        else
        {
            int[] lvlbound = new int[] {10,20,40,80,120,180,220,280,340,420,500,580,680,780,880,1000,1120 };
            GOALS = lvlbound[LEVEL - 1];
            MONEY = GOALS * 500;

        }
        // LEVEL is overwritten during the math, so it is reset to zero once GOALS and MONEY are
        // set.
        LEVEL = 0;
    }
    public void Getalldata()
    {
        StartCoroutine(Roomhelper());
    }
    IEnumerator Roomhelper()
    {
        int playersonline = 0;
        int playersinroom = 0;
        int totalroom = 0;

        // Runs eight passes, for i = 1 to 5 and 8 to 10. Each pass disconnects, waits until fully
        // disconnected, connects with i, waits until ready and then two more seconds, and adds
        // that connection's counts to the totals. The totals are printed after the last pass.
        for (int i = 1; i < 11; i++)
        {
            if (i == 6 || i == 7)
                continue;
            PhotonNetwork.Disconnect();
            yield return new WaitUntil(() => PhotonNetwork.connectionState == ConnectionState.Disconnected);
            NetworkManager .Instance.ConnectPhoton(i);
            yield return new WaitUntil(() => PhotonNetwork.connectedAndReady);
            yield return new WaitForSeconds(2f);
            playersonline += (PhotonNetwork.countOfPlayers-1);
            playersinroom += PhotonNetwork.countOfPlayersInRooms;
            totalroom += PhotonNetwork.countOfRooms;
            print("TOTAL PLAYERS :: "+PhotonNetwork.countOfPlayers);
        }
        print("TOTAL PLAYERS :: " + playersonline);
        print("TOTAL PLAYERS in room :: " + playersinroom);
        print("TOTAL room:: " + totalroom);
    }
}
