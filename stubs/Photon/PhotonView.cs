// Stand-in for PUN's Photon.MonoBehaviour and PhotonView: a networked object's identity, owner
// and RPCs, over the in-process cloud (PhotonCloud).
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView> (); } }
	}
}

public class PhotonView : MonoBehaviour
{
	// Creator * 1000 + number; below 1000 for scene objects.
	public int viewID;
	// 0 for scene objects, which the master client controls.
	public int ownerId;

	public PhotonPlayer owner { get { return PhotonPlayer.Find (ownerId); } }

	// An object whose owner is not in the room (a scene object, or one left behind) is the master's.
	public bool isMine
	{
		get { return ownerId == PhotonNetwork.player.ID || ((ownerId == 0 || owner == null) && PhotonNetwork.isMasterClient); }
	}

	void Awake ()
	{
		PhotonCloud.views.Add (this);
	}

	void OnDestroy ()
	{
		PhotonCloud.views.Remove (this);
	}

	public void TransferOwnership (int newOwnerId)
	{
		ownerId = newOwnerId;
	}

	/// <summary>
	/// All targets run the method here at once; what goes to remote clients is recorded in
	/// PhotonCloud.SentToOthers. MasterClient runs here only on the master.
	/// </summary>
	public void RPC (string methodName, PhotonTargets target, params object[] parameters)
	{
		if (PhotonNetwork.room == null && !PhotonNetwork.offlineMode)
		{
			Debug.LogWarning ("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
			return;
		}
		bool toMaster = target == PhotonTargets.MasterClient;
		if (!PhotonNetwork.offlineMode && !(toMaster && PhotonNetwork.isMasterClient))
		{
			PhotonCloud.SentToOthers.Add ((this, methodName, target, parameters));
		}
		if (toMaster ? PhotonNetwork.isMasterClient : target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered)
		{
			PhotonCloud.Execute (this, methodName, parameters, PhotonNetwork.player);
		}
	}
}
