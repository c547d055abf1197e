/*
 * Runs the match ball on each client. Awake resets the materials to white, registers the ball with
 * the camera and GameManager, and turns off isKinematic three seconds later. Start sets the mass
 * from the room's ball weight and starts the flares blinking. A hit from the local car takes
 * network ownership and pushes the ball. The ball's first departure from the arena enables its
 * constant force and starts recoloring it by which half of the field it is in.
 */
using UnityEngine;

public class NetworkSphere : Photon.MonoBehaviour {

    [SerializeField]
    private GameObject projection;
    /// <summary>
    /// True until contact with the Arena first ends; OnCollisionExit clears it so that step runs
    /// once.
    /// </summary>
    private bool ballStable = true;
    //0 - Noob, 1 - Pro, 2 - Grand pro, 3 - Master //For Gravity
    private float[] BallWeightValues = new float[] { 1f, 10f, 20f, 40f }; 
    [SerializeField]
    private Material tex;
    [SerializeField]
    private Material lght;
    /// <summary>
    /// These flags make ColorEffect rewrite the colors only when the ball crosses z = 0, not on
    /// every tick.
    /// </summary>
    private bool orng;
    private bool prple;
    private Rigidbody rgb;
    private LensFlare[] lights;
    private AudioSource ad;
    private LineRenderer Lr;
    /////////////////End Declarations

    void Awake () {
		lights = gameObject.GetComponentsInChildren<LensFlare>();
        tex.SetColor("_RimColor", new Color32(255, 255, 255, 255));
        lght.SetColor("_Color", new Color32(255, 255, 255, 255));
        Camera.main.GetComponent<RLCamera>().lookatTarget = gameObject.transform;
        GameManager.Instance.Ball = gameObject;
        rgb = GetComponent<Rigidbody>();
        ad = GetComponent<AudioSource>();
        Lr = GetComponent<LineRenderer>();
        
        rgb.Sleep();
        if (PhotonNetwork.isMasterClient)
        {
            // Only the master client claims the ball at spawn, so there is an owner before any car
            // touches it.
            photonView.TransferOwnership(PhotonNetwork.player.ID);
        }
        Invoke("enableme", 3.0f);
    }

    void enableme()
    {
        print("enableme");
        GetComponent<Rigidbody>().isKinematic = false;
    }

	// Use this for initialization
	void Start () {
        print("Weight Values" + int.Parse(PhotonNetwork.room.customProperties["ballweight"].ToString()));
        // For example, a "ballweight" of 2 gives a mass of 20.
        int weightIndex = int.Parse(PhotonNetwork.room.customProperties["ballweight"].ToString());
        // "ballweight" must parse to 0..3; any other value throws here.
        rgb.mass = BallWeightValues[weightIndex];
        InvokeRepeating("LightEffect", 0.0f, 0.5f);
        GameObject project = Instantiate<GameObject>(projection, transform.position, projection.transform.rotation);
        project.GetComponent<Projection>().target = this.transform;
    }

    void LateUpdate()
    {
        Lr.SetPosition(0, gameObject.transform.position);
        // The second point lies on the ground plane under the ball, so the line shows its height.
        Lr.SetPosition(1, new Vector3(gameObject.transform.position.x, 0, gameObject.transform.position.z));
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name == "Player")
        {
            if (!photonView.isMine)
            {
                photonView.ownerId = PhotonNetwork.player.ID;
                photonView.TransferOwnership(PhotonNetwork.player.ID);
            }
            // The push grows with the car's speed: a car at 10 units/s adds a force of 500 along
            // the first contact normal.
            rgb.AddForce(col.contacts[0].normal * col.gameObject.GetComponent<Rigidbody>().velocity.magnitude * 50);
            ad.pitch = 1;
            ad.Play();
        }
        else if (!ad.isPlaying)
        {
            // Other contacts use a lower pitch and only start when no sound is already playing.
            ad.pitch = 0.7f;
            ad.Play();
        }
    }

    void OnCollisionExit(Collision col)
    {
        if (ballStable && col.gameObject.transform.root.gameObject.name == "Arena")
        {
            ballStable = false;
            GetComponent<ConstantForce>().enabled = true;
            InvokeRepeating("ColorEffect", 0f, .5f);
        }
    }

    void ColorEffect()
    {
        // Above z = 0 is the orange half; z at or below zero is purple.
        if (transform.position.z > 0f)
        {
            if (!orng)
            {
                orng = true;
                prple = false;
                tex.SetColor("_RimColor", new Color32(204, 91, 0, 255));
                lght.SetColor("_Color", new Color32(204, 91, 0, 255));
                foreach (LensFlare i in lights)
                {
                    i.color = new Color32(204, 91, 0, 255);
                }
            }
        }
        else
        {
            if (!prple)
            {
                prple = true;
                orng = false;
                tex.SetColor("_RimColor", new Color32(157, 0, 157, 255));
                lght.SetColor("_Color", new Color32(157, 0, 157, 255));
                foreach (LensFlare i in lights)
                {
                    i.color = new Color32(157, 0, 157, 255);
                }
            }
        }
    }

    void LightEffect ()
    {
        foreach (LensFlare i in lights)
        {
            // Toggling every flare each half second makes them blink.
            i.enabled = !i.enabled;
        }
    }
}
