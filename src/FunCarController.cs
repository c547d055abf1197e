/*
 * Drives a rigidbody car from CrossPlatformInput axes. Awake turns each wheel mesh into a sphere
 * collider object carrying a Wheel, with the front meshes hung under steering pivots; Start caches
 * the Rigidbody and ConstantForce that FixedUpdate uses. Update converts the four touch flags into
 * tire counts, airTime and unstableTime. FixedUpdate reads those values to gate driving, grip,
 * steering, boost, jumps and air pitch. boostTime is shared with the boost bar and with
 * BoostRefill callers, speedboostON is read by CarSound, and GameManager.Instance supplies both
 * the pause flag and the ball that boosting and high jumps aim at.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

/// <summary>
/// The match car: one rigidbody rolling on four sphere colliders built in Awake, driven by the same
/// rules as FunCarControllerTrain. Boost drains while used and the pads refill it. Each wheel
/// collider's Wheel sets the touch flags.
/// </summary>
public class FunCarController : MonoBehaviour
{
    [Header("Meshes")]
    public GameObject wheelLeftFront;
    public GameObject wheelRightFront;
    public GameObject wheelLeftBack;
    public GameObject wheelRightBack;

    [Header("Physics Materials")]
    public PhysicMaterial tirePhysicsMat;

    private Rigidbody rbody;
    private GameObject colLB, colLF, colRB, colRF;
    private GameObject turnLF, turnRF;

    /// <summary>
    /// inputX is eased toward the Horizontal axis each physics step, while inputY is the raw
    /// Vertical axis.
    /// </summary>
    [HideInInspector]
    public float inputX, inputY;
    private float xVel;
    /// <summary>
    /// Forward speed in the car's own frame, refreshed each FixedUpdate. It is negative while
    /// reversing, which flips the steering.
    /// </summary>
    [HideInInspector]
    public float zVel;

    [HideInInspector]
    public bool touchLB, touchLF, touchRB, touchRF;
    /// <summary>
    /// Ranges from 0 to 4 and is rebuilt every Update from the touch flags; the front and back
    /// counts split it by axle.
    /// </summary>
    [HideInInspector]
    public int tiresOnGround;
    private int FtiresOnGround, BtiresOnGround;

    [Header("Vehicle Tuning")]
    [Range(0, 3000)]
    public float horsepower = 220f;
    [Range(0, 300)]
    public float steering = 70f;
    [Range(0, 1000)]
    public float tireGrip = 100;
    [Range(0, 10)]
    public float wheelHangDistance = 1f;

    public bool autoCorrectRot = true;

    /// <summary>
    /// boundSize starts at 1 and is overwritten by getDiameter just before AddWheel reads it.
    /// </summary>
    [HideInInspector]
    private float airTime, boundSize = 1, unstableTime;
    [HideInInspector]
    public bool speedboostON = false;

    private ConstantForce cf;
    [HideInInspector]
    public float boostTime;
    private bool boostUnlimited = false;
    public ParticleSystem[] boostParticals;
    public ParticleSystem[] SmallBoostParticals;
    private Image boostBack;
    private float jumpAxis, boostAxis;
    private bool partical;
    private bool canJump;

    [HideInInspector]
    public float dir;

    /// <summary>
    /// These timers count how long forward, reverse and no Vertical input have been held;
    /// FixedUpdate uses them for launch smoke and for the reverse brake burst.
    /// </summary>
    [HideInInspector]
    public float car_input_yminus;
    [HideInInspector]
    public float car_input_yzero;
    [HideInInspector]
    public float car_input_yplus;
    private CarSound CS;

    /// <summary>
    /// Needs a "CarControlsCanvas" object whose sixth child (index 5) has an Image for the boost bar.
    /// The camera's target is set by NetworkPlayer on the owner's car only.
    /// </summary>
    void Awake()
    {
        boostBack = GameObject.Find("CarControlsCanvas").transform.GetChild(5).GetComponent<Image>();

        colLB = AddWheel("colLB", wheelLeftBack);
        colLB.GetComponent<Wheel>().wheelLB = true;
        wheelLeftBack.transform.SetParent(gameObject.transform);

        colLF = AddWheel("colLF", wheelLeftFront);
        colLF.GetComponent<Wheel>().wheelLF = true;
        turnLF = AddTurn("turnLF", wheelLeftFront, colLF.GetComponent<Wheel>());

        colRB = AddWheel("colRB", wheelRightBack);
        colRB.GetComponent<Wheel>().wheelRB = true;
        wheelRightBack.transform.SetParent(gameObject.transform);

        colRF = AddWheel("colRF", wheelRightFront);
        colRF.GetComponent<Wheel>().wheelRF = true;
        turnRF = AddTurn("turnRF", wheelRightFront, colRF.GetComponent<Wheel>());

        CS = gameObject.GetComponent<CarSound>();
    }

    /// <summary>
    /// A sphere collider sized and placed on the wheel mesh, as the training car builds them.
    /// </summary>
    GameObject AddWheel(string name, GameObject wheel)
    {
        Mesh colMesh = wheel.GetComponentInChildren<MeshFilter>().mesh;
        getDiameter(colMesh);
        GameObject col = new GameObject(name);
        SphereCollider SC = col.AddComponent<SphereCollider>();
        // A wheel with children is sized by its first child's Y scale, and the collider sits on
        // the wheel's pivot. Otherwise the mesh bounds centre is added to the pivot position,
        // unrotated and unscaled.
        if (wheel.transform.childCount > 0)
        {
            SC.radius = (boundSize / 2) * wheel.transform.GetChild(0).transform.lossyScale.y;
            col.transform.position = wheel.transform.position;
        }
        else
        {
            SC.radius = (boundSize / 2) * wheel.transform.lossyScale.y;
            col.transform.position = wheel.transform.position + colMesh.bounds.center;
        }
        SC.material = tirePhysicsMat;
        SC.center = new Vector3(0, 0, 0);
        col.transform.SetParent(gameObject.transform);
        Wheel tempWheel = col.AddComponent<Wheel>();
        tempWheel.vehicleObj = gameObject;
        tempWheel.wheelObj = wheel;
        // The hang distance is copied once here, so later inspector changes do not reach existing
        // wheels.
        tempWheel.wheelHangDistance = wheelHangDistance;
        return col;
    }

    /// <summary>
    /// A front wheel hangs under a pivot aligned with the car, which its Wheel turns.
    /// </summary>
    GameObject AddTurn(string name, GameObject wheel, Wheel tempWheel)
    {
        GameObject turn = new GameObject(name);
        turn.transform.SetParent(gameObject.transform);
        turn.transform.position = wheel.transform.position;
        turn.transform.rotation = gameObject.transform.rotation;
        wheel.transform.SetParent(turn.transform);
        tempWheel.turnObj = turn;
        tempWheel.frontTire = true;
        return turn;
    }

    void Start()
    {
        rbody = GetComponent<Rigidbody>();
        inputX = 0; inputY = 0;
        xVel = 0; zVel = 0;
        cf = GetComponent<ConstantForce>();
        boostTime = 5f;
        boostBack.fillAmount = 1f;
    }

    /// <summary>
    /// Takes the size shared by two axes, so a cylinder's diameter wins over its width: bounds
    /// (0.3, 0.8, 0.8) match on z and y and give 0.8. When all three sizes differ, the largest is
    /// used, so (0.3, 0.8, 0.7) gives 0.8.
    /// </summary>
    void getDiameter(Mesh mesh)
    {
        if (mesh.bounds.size.z == mesh.bounds.size.x)
        {
            boundSize = mesh.bounds.size.z;
        }
        else if (mesh.bounds.size.z == mesh.bounds.size.y)
        {
            boundSize = mesh.bounds.size.z;
        }
        else if (mesh.bounds.size.x == mesh.bounds.size.y)
        {
            boundSize = mesh.bounds.size.x;
        }
        else
        {
            boundSize = mesh.bounds.size.z;
            if (mesh.bounds.size.x > boundSize)
            {
                boundSize = mesh.bounds.size.x;
            }
            if (mesh.bounds.size.y > boundSize)
            {
                boundSize = mesh.bounds.size.y;
            }
        }
    }
    bool Second_jump;
    void Update()
    {
        // Counts are rebuilt from zero each frame, and any touching tire resets airTime, so
        // airTime is 0 whenever a tire touched in the last Update.
        tiresOnGround = 0;
        FtiresOnGround = 0;
        BtiresOnGround = 0;
        if (touchLB)
        {
            tiresOnGround += 1;
            BtiresOnGround += 1;
            airTime = 0;
        }
        if (touchLF)
        {
            tiresOnGround += 1;
            FtiresOnGround += 1;
            airTime = 0;
        }
        if (touchRB)
        {
            tiresOnGround += 1;
            BtiresOnGround += 1;
            airTime = 0;
        }
        if (touchRF)
        {
            tiresOnGround += 1;
            FtiresOnGround += 1;
            airTime = 0;
        }
        if (tiresOnGround <= 0)
        {
            airTime += Time.deltaTime;
        }

        if (tiresOnGround >= 4)
        {
            unstableTime = 0;
        }
        else
        {
            unstableTime += Time.deltaTime;
        }

        // After more than 10 seconds without all four tires down, and below 2 units of speed, the
        // car is snapped to identity rotation, which also drops its heading. Setting unstableTime
        // to 6 rather than 0 allows another reset about 4 seconds later if the car is still not
        // level.
        if (autoCorrectRot && unstableTime > 3)
        {
            if (rbody.velocity.magnitude < 2 && unstableTime > 10)
            {
                gameObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                unstableTime = 6;
            }
        }
    }

    /// <summary>
    /// Replaces boostTime rather than adding to it; a value of 2.5 shows a half bar.
    /// </summary>
    public void BoostRefill(float refilltime)
    {
        boostTime = refilltime;
        boostBack.fillAmount = refilltime / 5;
    }
    bool Can_land;
    public ParticleSystem[] SkidSmoke;
    public bool Smokepartical;

    void FixedUpdate()
    {
        // Nothing drives the car while the match is paused (countdown, after a goal, the end).
        if (GameManager.Instance.gamePause)
        {
            // Zeroing the ConstantForce stops any air-pitch torque, and clearing speedboostON lets
            // CarSound stop the boost audio. Input is not read, so inputX and inputY keep their
            // last values.
            cf.relativeTorque = new Vector3(0, 0, 0);
            if (partical)
            {
                partical = false;
                speedboostON = false;
                foreach (ParticleSystem PS in boostParticals)
                {
                    PS.Stop();
                }
                foreach (ParticleSystem PS in SmallBoostParticals)
                {
                    PS.Play();
                }
            }
            return;
        }

        // SmoothStep's t is steering * 0.2 * deltaTime. With steering 70 and a 0.02 s step, t is
        // 0.28, which eases to about 0.19, so inputX covers roughly a fifth of the gap to the
        // stick each step.
        inputX = Mathf.SmoothStep(inputX, CrossPlatformInputManager.GetAxis("Horizontal"), steering * 0.2f * Time.deltaTime);
        inputY = CrossPlatformInputManager.GetAxis("Vertical");
        boostAxis = CrossPlatformInputManager.GetAxis("Fire1");
        jumpAxis = CrossPlatformInputManager.GetAxis("Fire2");

        if (speedboostON == true)
        {
            // airTime above 0 means no tire touched in the last Update. In the air, boost turns
            // the car toward the ball at up to 180 degrees a second.
            if (airTime > 0)
            {
                Quaternion heading = Quaternion.LookRotation(GameManager.Instance.Ball.transform.position - transform.position);

                Vector3 forward = GameManager.Instance.Ball.transform.position - transform.position;
                forward.Normalize();
                dir = Vector3.Dot(transform.forward, forward);

                transform.rotation = Quaternion.RotateTowards(transform.rotation, heading, 180 * Time.deltaTime);
                // dir is the cosine between the car's forward and the ball direction. Above 0.95,
                // within about 18 degrees, the car gets an impulse of 80 toward the ball and
                // gravity is cancelled; otherwise gravity is doubled.
                if (dir > 0.95f)
                {
                    rbody.AddForce(Vector3.Normalize(transform.position - GameManager.Instance.Ball.transform.position) * -80, ForceMode.Impulse);
                    rbody.AddForce(Physics.gravity * rbody.mass * -1);
                }
                else
                {
                    rbody.AddForce(Physics.gravity * rbody.mass);
                }
            }
            else
            {
                // On the ground, boost pushes along the car's forward with 40 times its mass each
                // step.
                rbody.AddForce(transform.forward * rbody.mass * 40f);
            }
        }

        xVel = transform.InverseTransformDirection(rbody.velocity).x;
        zVel = transform.InverseTransformDirection(rbody.velocity).z;

        if (inputY > 0)
        {
            // Forward input makes skid smoke during its first 0.5 seconds, and the smoke stops
            // while no front tire touches.
            if (car_input_yplus < 0.5f)
            {

                for (int i = 0; i < SkidSmoke.Length; i++)
                {
                    if (!SkidSmoke[i].isEmitting)
                    {
                        SkidSmoke[i].Play();
                    }
                }

            }
            // Drive needs a front tire down, less than 0.6 s of air, or boost. At full input,
            // horsepower 220 and a 0.02 s step, the force is 220 * 400 * 0.02 = 1760.
            if (FtiresOnGround > 0 || airTime < 0.6f || speedboostON == true)
            {
                rbody.AddForce(inputY * transform.forward * (horsepower * 400) * Time.deltaTime);
            }
            if(FtiresOnGround == 0)
            {
                for (int i = 0; i < SkidSmoke.Length; i++)
                {
                    if (SkidSmoke[i].isEmitting)
                    {
                        SkidSmoke[i].Stop();
                    }
                }
            }
            car_input_yplus += Time.deltaTime;
            // Holding forward for over 3 seconds clears the reverse and neutral timers, which
            // re-enables the reverse brake burst.
            if (car_input_yplus > 3f)
            {
                car_input_yminus = 0;
                car_input_yzero = 0;
            }
        }
        else if (inputY < 0)
        {
            car_input_yminus += Time.deltaTime;
            // During the first 0.5 s of reverse input, a braking force of 100 times the mass
            // pushes against the car's forward.
            if (car_input_yminus < 0.5f)
            {

                rbody.AddForce(transform.forward * rbody.mass * -100f);

            }
            if (BtiresOnGround > 0)
            {
                rbody.AddForce(inputY * transform.forward * (horsepower * 400) * Time.deltaTime);
            }
            car_input_yplus = 0;
        }
        else
        {
            car_input_yzero += Time.deltaTime;
            // After 1 second of neutral, car_input_yminus is set to 1. The next reverse press then
            // skips the 0.5 s brake burst until 3 seconds of forward input reset the timer.
            if (car_input_yzero > 1f)
            {
                car_input_yminus = 1f;
            }
            car_input_yplus = 0;
        }
        // Grip pushes against sideways slip: with tireGrip 100 and a 0.02 s step, that is 280 per
        // unit of sideways speed, plus a push of 100 per unit of forward speed toward the car's
        // underside. Grip also holds for the first 0.3 s of air.
        if (tiresOnGround > 0 || airTime < 0.3f)
        {
            rbody.AddForce(transform.right* xVel * -(tireGrip * 140) * Time.deltaTime);
            rbody.AddForce(transform.up * (Mathf.Abs(zVel) * -5000) * Time.deltaTime);
        }
        else if(airTime > 0.3f && !speedboostON)
        {
            // Later in the air without boost, gravity is applied twice more, three times in all.
            rbody.AddForce(Physics.gravity * rbody.mass * 2);
        }
        else if (speedboostON == true)
        {
            // When boosting in the air, the stick pushes along world X, not along the car's right.
            rbody.AddForce(new Vector3(inputX, 0, 0) * rbody.mass * 3);
        }

        float steeringEffectiveness = inputX * Time.deltaTime * steering;
        // Yaw per step is capped at 0.2 times the forward speed, so a stopped car cannot turn.
        // Input 1, steering 70 and a 0.02 s step give 1.4, which zVel 5 caps at 1.0, and the turn
        // below doubles that to 2 degrees.
        if (steeringEffectiveness > Mathf.Abs(zVel * 0.2f))
        {
            steeringEffectiveness = Mathf.Abs(zVel * 0.2f);
        }
        else if (steeringEffectiveness < Mathf.Abs(zVel * 0.2f) * -1)
        {
            steeringEffectiveness = Mathf.Abs(zVel * 0.2f) * -1;
        }
        if (zVel < 0)
        {
            steeringEffectiveness *= -1f;
        }

        // The car yaws only while a tire touched in the last Update.
        if (airTime <= 0)
        {
           transform.Rotate(0, steeringEffectiveness * 2, 0);
        }

        if (boostAxis == 1)
        {
            if (tiresOnGround >= 0)
            {
                if (boostTime > 0)
                {
                    if (Smokepartical == false)
                    {
                        Smokepartical = true;
                        for (int i = 0; i < SkidSmoke.Length; i++)
                        {
                            if (!SkidSmoke[i].isEmitting)
                            {
                                SkidSmoke[i].Play();
                            }
                        }
                    }
                    // Drains one unit a second of boost; the pads refill it.
                    if (boostUnlimited == false)
                    {
                        boostTime -= Time.deltaTime;
                    }
                    // At a full 5 seconds the bar reads 1; after 2.5 seconds of boosting it reads
                    // 0.5.
                    boostBack.fillAmount = boostTime / 5;
                    // The boost flag and the particle swap happen once when boost starts. The
                    // branches below undo them when boost runs out or the button is released.
                    if (!partical)
                    {
                        partical = true;
                        speedboostON = true;
                        foreach (ParticleSystem PS in boostParticals)
                        {
                            PS.Play();
                        }
                        foreach (ParticleSystem PS in SmallBoostParticals)
                        {
                            PS.Stop();
                        }
                    }
                    if (FtiresOnGround <= 0)
                    {
                        for (int i = 0; i < SkidSmoke.Length; i++)
                        {
                            if (SkidSmoke[i].isEmitting)
                            {
                                SkidSmoke[i].Stop();
                            }
                        }
                    }
                }
                else if (partical)
                {
                    partical = false;
                    speedboostON = false;
                    foreach (ParticleSystem PS in boostParticals)
                    {
                        PS.Stop();
                    }
                    foreach (ParticleSystem PS in SmallBoostParticals)
                    {
                        PS.Play();
                    }
                }
            }
            else if (partical)
            {
                partical = false;
                speedboostON = false;
                foreach (ParticleSystem PS in boostParticals)
                {
                    PS.Stop();
                }
                foreach (ParticleSystem PS in SmallBoostParticals)
                {
                    PS.Play();
                }
            }
        }
        else if (partical)
        {
            partical = false;
            speedboostON = false;
            foreach (ParticleSystem PS in boostParticals)
            {
                PS.Stop();
            }
            foreach (ParticleSystem PS in SmallBoostParticals)
            {
                PS.Play();
            }
        }

        if (jumpAxis == 1)
        {
            // A ground jump needs two tires down, and a second jump needs the Second_jump flag
            // armed below. canJump is set again only when the button is released with two tires
            // down, so holding the button does not repeat the jump.
            if (tiresOnGround >= 2 || Second_jump)
            {
                if (tiresOnGround >= 2)
                {
                    jumpAxis = 0;
                }
                if (canJump)
                {
                    canJump = false;
                    Can_land = true;
                    CS.ad[2].Play();
                    // Above y 20, the jump adds 40 upward speed and a velocity change of 80 toward
                    // the ball, regardless of mass.
                    if (transform.position.y > 20f)
                    {
                        rbody.velocity = rbody.velocity + transform.up * 40f;
                        rbody.AddForce(Vector3.Normalize(transform.position - GameManager.Instance.Ball.transform.position) * -80, ForceMode.VelocityChange);
                        rbody.AddForce(Physics.gravity * rbody.mass * -1);
                    }
                    else if (Second_jump == true)
                    {
                        // Below an airTime of 1, jumpPower stays under 1.9, so those second jumps
                        // add 20 upward speed. Only a second or more in the air can reach the 40
                        // branch.
                        float jumpPower = Mathf.Lerp(0.6f, 1.9f, airTime);
                        if (jumpPower == 1.9f)
                        {
                            rbody.velocity = rbody.velocity + transform.up * 40f;
                        }
                        else
                        {
                            rbody.velocity = rbody.velocity + transform.up * 20f;
                        }
                    }
                    else
                    {
                        rbody.velocity = rbody.velocity + transform.up * 20f;
                    }
                }
            }
        }
        else if (tiresOnGround >= 2)
        {
            canJump = true;
            Second_jump = false;
        }
        else if (airTime > 0.5 && airTime < 2 && canJump == false && Second_jump == false && jumpAxis == 0)
        {
            Second_jump = true;
            canJump = true;
        }
        // Air pitch: forward and back input tilt the car while no tire touches, less while boosting.
        if (inputY != 0 && boostAxis == 0)
        {
            if (inputY > 0)
            {
                if (tiresOnGround <= 0)
                {
                    cf.relativeTorque = new Vector3(10000, 0, 0);
                }
                else
                {
                    cf.relativeTorque = new Vector3(0, 0, 0);
                }
            }
            else
            {
                if (tiresOnGround <= 0)
                {
                    cf.relativeTorque = new Vector3(-10000, 0, 0);
                }
                else
                {
                    cf.relativeTorque = new Vector3(0, 0, 0);
                }
            }
        }
        else if (boostAxis == 1)
        {
            // While boosting, pitch needs the stick past ±0.5 and uses 2000 instead of 10000.
            if (inputY > 0.5)
            {
                if (tiresOnGround <= 0)
                {
                    cf.relativeTorque = new Vector3(2000, 0, 0);
                }
                else
                {
                    cf.relativeTorque = new Vector3(0, 0, 0);
                }
            }
            else if (inputY < -0.5)
            {
                if (tiresOnGround <= 0)
                {
                    cf.relativeTorque = new Vector3(-2000, 0, 0);
                }
                else
                {
                    cf.relativeTorque = new Vector3(0, 0, 0);
                }
            }
            else
            {
                cf.relativeTorque = new Vector3(0, 0, 0);
            }
        }
        else
        {
            // ConstantForce keeps applying its torque until it is changed, so every other case
            // sets it back to zero.
            cf.relativeTorque = new Vector3(0, 0, 0);
        }
    }
}

