/*
 * Detects the ball entering this goal's trigger, hides the ball and reports the goal to
 * TrainingManager. It then plays the goal effects: a sound, a wave object removed after 3 s, a
 * blast on objects named Player, and crowd audio 0.1 s later.
 */
using Photon;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GoalPostTrain : Photon.MonoBehaviour
{
    [SerializeField]
    private GameObject wave;
    private Vector3 explosionPos;
    AudioSource ad;
    AudioSource AudianceCherring;

    void Awake()
    {
        // Fixed at a height of −30 under the goal, so cars above this point are pushed up and
        // outward.
        explosionPos = new Vector3(transform.position.x, -30, transform.position.z);
        ad = GetComponent<AudioSource>();
        AudianceCherring = transform.GetChild(0).GetComponent<AudioSource>();
    }
    
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "Ball")
        {
            TrainingManager.Instance.Ball.SetActive(false);
            Goal();
        }
    }
    void Goal()
    {
        ad.Play();
        TrainingManager.Instance.Goal();
        Destroy(Instantiate(wave, new Vector3(transform.position.x, 2, transform.position.z), Quaternion.identity), 3f);
        // Velocities are zeroed first, so every Player object within 500 gets the same blast
        // whatever its motion.
        Collider[] objectsInSphere = Physics.OverlapSphere(explosionPos, 500f);
        foreach (Collider objectNear in objectsInSphere)
        {
            if (objectNear.gameObject.name == "Player")
            {
                Rigidbody objectRigidBody = objectNear.GetComponent<Rigidbody>();
                objectRigidBody.velocity = Vector3.zero;
                objectRigidBody.angularVelocity = Vector3.zero;
                objectRigidBody.AddExplosionForce(800000f, explosionPos, 500f);
            }
        }
        StartCoroutine(Cheer());
    }

    IEnumerator Cheer()
    {
        yield return new WaitForSeconds(0.1f);
        AudianceCherring.Play();
    }
}
