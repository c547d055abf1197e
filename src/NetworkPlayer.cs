/*
 * Sets up each spawned car by its owner: the tag follows the owner's team, the local car gets the
 * camera, force, controller and sound, and remote copies lose those and every audio source and are
 * named by owner name plus ID.
 */
using UnityEngine;

public class NetworkPlayer : Photon.MonoBehaviour {

	void Start () {
        if (photonView.owner.GetTeam() == PunTeams.Team.red)
        {
            gameObject.tag = "Orange";
        }
        else
        {
            gameObject.tag = "Purple";
        }
        if (photonView.isMine)
        {
            Camera.main.GetComponent<RLCamera>().target = transform;
            GetComponent<ConstantForce>().enabled = true;
            GetComponent<FunCarController>().enabled = true;
            GetComponent<CarSound>().enabled = true;
            // NetworkSphere reacts only to colliders named "Player", which is only the local car.
            gameObject.name = "Player";
        }
        else
        {
            Destroy(GetComponent<ConstantForce>());
            Destroy(GetComponent<FunCarController>());
            Destroy(GetComponent<CarSound>());
            AudioSource[] sources = GetComponents<AudioSource>();
            foreach (AudioSource source in sources)
            {
                Destroy(source);
            }
            gameObject.name = photonView.owner.name + photonView.owner.ID;

        }
    }
}
