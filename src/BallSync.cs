using UnityEngine;

public class BallSync : Photon.MonoBehaviour {
    Rigidbody m_Body;
    Vector3 correctPlayerPos = Vector3.zero; // We lerp towards this
    Quaternion correctPlayerRot = Quaternion.identity; // We lerp towards this

    void Awake()
    {
        m_Body = GetComponent<Rigidbody>();
    }

    /// <summary>
    /// Stream order is position, rotation, velocity, angular velocity. The reading side must match
    /// this order exactly.
    /// </summary>
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            // We own this player: send the others our data
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
            stream.SendNext(m_Body.velocity);
            stream.SendNext(m_Body.angularVelocity);

            correctPlayerPos = transform.position;
            correctPlayerRot = transform.rotation;
        }
        else if (!photonView.isMine)
        { //THE MOST IMPORTANT FIX EVER!!!!
            // Network player, receive data
            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();
            // Velocities are applied directly so remote physics carries on between packets.
            // Position and rotation are eased in Update.
            m_Body.velocity = (Vector3)stream.ReceiveNext();
            m_Body.angularVelocity = (Vector3)stream.ReceiveNext();
        }
    }

    void Update()
    {
        // The owner's physics is authoritative. Other clients close 5 * deltaTime of the gap each
        // frame, about 8% per frame at 60 fps.
        if (!this.photonView.isMine)//THE MOST IMPORTANT FIX EVER!!!!
        {
            //Update remote ball (smooth this, this looks good, at the cost of some accuracy)
            transform.position = Vector3.Lerp(transform.position, this.correctPlayerPos, Time.deltaTime * 5);
            transform.rotation = Quaternion.Lerp(transform.rotation, this.correctPlayerRot, Time.deltaTime * 5);
        }
    }
}
