/*
 * Keeps this object on its target each frame and destroys itself once the target is gone.
 */
using UnityEngine;

public class Projection : MonoBehaviour {
	
	[HideInInspector]
	public Transform target; //the target to follow
	
	void LateUpdate() {
        if (target)
            transform.position = target.position;
        else
            Destroy(gameObject);
	}
	
}
