using UnityEngine;

public class BallTrain : MonoBehaviour
{
    [SerializeField]
    private GameObject projection;

    [SerializeField]
    private Material tex;
    [SerializeField]
    private Material lght;

    private bool orng;
    private bool prple;
    private Rigidbody rgb;
    private LensFlare[] lights;
	private AudioSource ad;

    void Awake()
    {
        //Material stuff to animate color :/
        lights = gameObject.GetComponentsInChildren<LensFlare>();
        // These materials are inspector assets, so colour changes reach every object using them;
        // start from white.
        tex.SetColor("_RimColor", new Color32(255, 255, 255, 255));
        lght.SetColor("_Color", new Color32(255, 255, 255, 255));

        //Car camera look at us!
        Camera.main.GetComponent<RLCameraTrain>().lookatTarget = gameObject.transform;
        rgb = GetComponent<Rigidbody>();
		ad = GetComponent<AudioSource>();
    }

    void Start()
    {
        //every 1/2 second light switching event
        InvokeRepeating("LightEffect", 0, 0.5f);

        //keep swtiching our color
        InvokeRepeating("ColorEffect", 0, 0.5f);

        //where we want our projected shadow on the ground.
        GameObject proj = Instantiate(projection, transform.position, projection.transform.rotation) as GameObject;
        // The shadow projection destroys itself once this ball is gone.
        proj.GetComponent<Projection>().target = transform;
    }

    /// <summary>
    /// A car hit pushes along the first contact normal, scaled by car speed times 50: speed 20
    /// gives 1000.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        //player the one that made contact?
        if (col.gameObject.name == "Player")
        {
            //ADD FORCE AGAINST PLAYER!!
            rgb.AddForce(col.contacts[0].normal * col.gameObject.GetComponent<Rigidbody>().velocity.magnitude * 50);
			// Car hits restart the sound at full pitch; other hits use 0.7 and never cut a playing
			// sound.
			ad.pitch = 1;
			ad.Play();
        }else{
			if (!ad.isPlaying){
				ad.pitch = .7f;
				ad.Play();
			}
		}
    }


    //switch color base on position(left/right of the field)
    void ColorEffect()
    {
        // z > 0 is orange, z < 0 purple; at exactly 0 the colour stays. The flags make colours
        // apply only on a change of half.
        if (transform.position.z > 0)
        {
            if (!orng)
            {
                orng = true;
                prple = false;
                tex.SetColor("_RimColor", new Color32(204, 91, 0, 255));
                lght.SetColor("_Color", new Color32(204, 91, 0, 255));
                //adjust halo color
                foreach (LensFlare l in lights)
                {
                    l.color = new Color32(204, 91, 0, 255);
                }
            }
        }
        else if (transform.position.z < 0 && !prple)
        {
            prple = true;
            orng = false;
            tex.SetColor("_RimColor", new Color32(157, 0, 157, 255));
            lght.SetColor("_Color", new Color32(157, 0, 157, 255));
            //adjust halo color
            foreach (LensFlare l in lights)
            {
                l.color = new Color32(157, 0, 157, 255);
            }
        }
    }


    void LightEffect()
    {
        foreach (LensFlare l in lights)
        {
            // Toggling every 0.5 s makes each flare blink once per second.
            l.enabled = !l.enabled;
        }
    }

    //called by gamemanager goal state restart
    public void ResetColor()
    {
        // Clearing both flags lets the next ColorEffect reapply the current half's colour.
        orng = false;
        prple = false;
        tex.SetColor("_RimColor", new Color32(255, 255, 255, 255));
        lght.SetColor("_Color", new Color32(255, 255, 255, 255));
        //adjust halo color
        foreach (LensFlare l in lights)
        {
            l.color = new Color32(255, 255, 255, 255);
        }
    }

}
