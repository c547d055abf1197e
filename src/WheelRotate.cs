/*
 * Spins a wheel on a remote player's car using the root Rigidbody's z velocity; on the local
 * player's own car the component destroys itself.
 */
using UnityEngine;

public class WheelRotate : MonoBehaviour {

    Rigidbody rbody;
    float zVel;
    void Awake()
    {
        if (!transform.root.gameObject.GetComponent<PhotonView>().isMine)
        {
            rbody = transform.root.gameObject.GetComponent<Rigidbody>();
        }
        else
        {
            Destroy(this);
        }
    }
	
	// Update is called once per frame
	void Update () {
        zVel = rbody.velocity.z;
        // Turns about local x at 100 degrees per second for each unit of z speed, so a z velocity
        // of 2 gives 200 degrees per second.
        transform.Rotate(zVel * Time.deltaTime * 100,0,0);
    }
}
