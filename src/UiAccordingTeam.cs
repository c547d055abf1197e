/*
 * Picks this Image's sprite once at start from the local Photon player's team: blue gets
 * TeamPurple, and any other team gets TeamOrange.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiAccordingTeam : MonoBehaviour {
    Image img;
    public Sprite TeamOrange, TeamPurple;
	// Use this for initialization
	void Start () {
        img = GetComponent<Image>();
        if (PhotonNetwork.player.GetTeam() == PunTeams.Team.blue)
        {
            img.sprite = TeamPurple;
        }
        else
        {
            img.sprite = TeamOrange;

        }
	}
}
