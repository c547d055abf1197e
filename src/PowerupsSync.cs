using UnityEngine;

public class PowerupsSync : Photon.MonoBehaviour {

	ParticleSystem[] powerParticals;
	SphereCollider sc;
	AudioSource ad;

	void Awake () {
		//Get the powerup particle effects as they're deactivated off the bat
		powerParticals = gameObject.GetComponentsInChildren<ParticleSystem>();
		sc = GetComponent<SphereCollider>();		//sphere trigger
		ad = GetComponent<AudioSource>();		//sound
	}

	//a physics object has entered our powerup.
	//If its the player, let's refill its boost, tell everyone
	//and dissappear ourselves.
	void OnTriggerEnter (Collider col)
	{
		//Local player has triggered this effect
		if (col.gameObject.name == "Player")
		{
			// Cars with boostTime above 4 pass through without using up the pickup.
			if ((col.gameObject.GetComponent<FunCarController>().boostTime) <= 4) {
				//Add boost, turn off, and start countdown
				col.gameObject.GetComponent<FunCarController>().BoostRefill(5);
					
				// Sent to All, including this client, so the disabled trigger stops further
				// pickups everywhere.
				photonView.RPC("Power",PhotonTargets.All, false);
				// Only the collecting client schedules the respawn, after a random 30 to 50
				// seconds.
				Invoke("Refill", Random.Range(30f, 50f));
			}
		}
	}

	void Refill(){
		photonView.RPC("Power",PhotonTargets.All, true);
	}

	//Powerup visual updated
	[PunRPC]
	void Power(bool b)
	{
		if (b)
		{
			sc.enabled = true;
			foreach (ParticleSystem ps in powerParticals)
			{
				ps.Play();
			}
		} else {
			// The sound plays only on pickup, not on respawn.
			ad.Play();
			sc.enabled = false;
			foreach (ParticleSystem ps in powerParticals)
			{
				ps.Stop();
			}
		}
	}
}
