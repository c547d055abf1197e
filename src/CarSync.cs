using UnityEngine;

/// <summary>
/// Car synchronization.
/// Sends position, rotation, velocities and boosting over the network
/// Smoothes incoming positions
/// </summary>

public class CarSync : Photon.MonoBehaviour {
	Rigidbody m_Body;
	FunCarController fcc;
	public ParticleSystem[] boostParticals;
	public ParticleSystem[] SmallBoostParticals;

	Vector3
		correctPlayerPos = Vector3.zero; //We lerp towards this
	Quaternion
		correctPlayerRot = Quaternion.identity; //We lerp towards this
	bool boostStatus;

		//Awake is called when the script instance is being loaded.
		//Get scripts and set requirements
	void Awake () {
		m_Body = GetComponent<Rigidbody>();
		
		//Player check
		if (photonView.isMine) {
			//On local instance
			fcc = GetComponent<FunCarController>();
		} else {
			//On remote instances
		}
	}

	//On Photon serialized view...
	//Sends the position, rotation, and velocities over the network and 
	//recieves them and applies the update.
	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		// The write and read sides must keep the same order (position, rotation, velocity, angular
		// velocity), or each value is cast from the wrong slot.
		if (stream.isWriting) {
			stream.SendNext(transform.position);
			stream.SendNext(transform.rotation);
			stream.SendNext(m_Body.velocity);
			stream.SendNext(m_Body.angularVelocity);
		} else {
			correctPlayerPos = (Vector3) stream.ReceiveNext();
			correctPlayerRot = (Quaternion) stream.ReceiveNext();
			// Velocities go straight onto the body so physics keeps moving the remote car between
			// updates, while position and rotation are only approached in Update.
			m_Body.velocity = (Vector3) stream.ReceiveNext();
			m_Body.angularVelocity = (Vector3) stream.ReceiveNext();
		}
	}

	//Update is called once per frame
	//On local instance, checks if boosting state has changed and sends it over
	//on remote instance, lerps to received values from recieved from PhotonSerializeView
	void Update () {

		if (photonView.isMine)
		{
			// fcc is fetched only when isMine, and this branch runs only then.
			if (fcc.speedboostON)
			{
				// The RPC goes out only when the boost state flips, not every frame.
				if (!boostStatus)
				{
					boostStatus = true;
					photonView.RPC("BoostSync", PhotonTargets.Others, boostStatus);
					System.GC.Collect();
				}
			} else {
				if (boostStatus)
				{
					boostStatus = false;
					photonView.RPC("BoostSync", PhotonTargets.Others, boostStatus);
					System.GC.Collect();
				}
			}
		} else {
			// Update remote player
			if (GameManager.Instance.gamePause) {	//check game state
				// If game is paused use last known values directly
				transform.position = correctPlayerPos;
				transform.rotation = correctPlayerRot;
			} else {
				// The factor Time.deltaTime * 5 closes about 8% of the remaining gap per frame at
				// 60 fps (5 / 60).
				transform.position = Vector3.Lerp(transform.position, this.correctPlayerPos, Time.deltaTime * 5);
				transform.rotation = Quaternion.Lerp(transform.rotation, this.correctPlayerRot, Time.deltaTime * 5);
			}
		} 
	}

	/// <summary>
	/// The two particle sets are exclusive: big boost plays while small boost stops, and the
	/// reverse.
	/// </summary>
	[PunRPC]
	void BoostSync(bool b)
	{
		if (b)
		{
			foreach (ParticleSystem ps in boostParticals)
			{
				ps.Play();
			}
			foreach (ParticleSystem ps in SmallBoostParticals)
			{
				ps.Stop();
			}
		} else {
			foreach (ParticleSystem ps in boostParticals)
			{
				ps.Stop();
			}
			foreach (ParticleSystem ps in SmallBoostParticals)
			{
				ps.Play();
			}
		}
	}
}
