/*
 * Sends anything that collides with this object back to the point (0, 5, 0).
 */
using UnityEngine;

public class LimitedArea : MonoBehaviour {

	void OnCollisionEnter(Collision other)
	{
		other.transform.position = new Vector3 (0, 5, 0);
	}
}
