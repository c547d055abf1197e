/*
 * Each Check sends an RPC to every client. On each client the countdown shows the localized wait
 * text and the ready count rises, and the game begins on the call that makes the count equal the
 * number of players in the room.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadyStatusChecker : MonoBehaviour
{
    
	void Start () {
	    
	}
    
	public void Check()
	{
		GetComponent<PhotonView> ().RPC ("CheckPlayerSpanws", PhotonTargets.All, (object[])null);
	}
	[PunRPC]
	public void CheckPlayerSpanws()
	{
		
		GameManager.Instance.countDown.transform.GetChild (0).gameObject.GetComponent<Text> ().text = "wait";
		GameManager.Instance.countDown.transform.GetChild (0).gameObject.GetComponent<Language> ().Key = "wait";

		GameManager.Instance.countDown.transform.GetChild (0).gameObject.GetComponent<Language> ().Change ();

		GameManager.Instance.countDown.SetActive (true);
		GameManager.Instance.PlayerReadyCount++;
		PhotonPlayer[] player = PhotonNetwork.playerList;
		if (GameManager.Instance.PlayerReadyCount == player.Length) 
		{
		
			GameManager.Instance.itsBegin ();
		}
	}
	
}
