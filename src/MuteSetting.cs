/*
 * Fills the first two children of Par with up to two other players, naming each child by the
 * player's ID and labeling it with name then ID; with one other player, child 1 is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
public class MuteSetting : MonoBehaviour {

	public GameObject Par;
	void Start ()
	{
		for (int i = 0; i < 2; i++) 
		{
			if (i < PhotonNetwork.otherPlayers.Length)
			{
				
				Par.transform.GetChild (i).name = string.Empty + PhotonNetwork.otherPlayers [i].ID;
				Par.transform.GetChild (i).gameObject.SetActive (true);
				Par.transform.GetChild(i).transform.GetChild(0).GetComponent<Text> ().text = string.Empty + PhotonNetwork.otherPlayers [i].name+string.Empty+PhotonNetwork.otherPlayers [i].ID;
			} 
			else
			{
				Par.transform.GetChild (i).gameObject.SetActive (false);
			}
			
		}
		
	}
	
	void Update () 
	{
	}
}
