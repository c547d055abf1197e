/*
 * Drives an arcade-style training car built on one Rigidbody. Awake builds a sphere collider and a
 * WheelTrain object for each of the four wheel meshes, and hangs each front wheel under a pivot
 * object for turning. Update turns the per-wheel touch flags into grounded-tire counts and air and
 * instability timers, and rights a car that has stalled. FixedUpdate reads those counts and timers
 * together with the input axes to apply drive, grip, steering, boost, jump and air-pitch forces.
 * Boost, and jumps made above a height of 20, push toward the ball held by TrainingManager, and
 * driving stops while TrainingManager reports a pause.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;

public class FunCarControllerTrain : MonoBehaviour
{
    [Header("Meshes")]
    [Tooltip("Add a vehicle body here. we recommend creating an empty GameObject (reset it's transforms) and put your car body parts inside.")]
    public GameObject vehicleBody;
    [Tooltip("Add a front left wheel here. This should be fine as is but the same rule as the body can apply if you wish")]
    public GameObject wheelLeftFront;
    [Tooltip("Add a front right wheel here. This should be fine as is but the same rule as the body can apply if you wish")]
    public GameObject wheelRightFront;
    [Tooltip("Add a back left wheel here. This should be fine as is but the same rule as the body can apply if you wish")]
    public GameObject wheelLeftBack;
    [Tooltip("Add a back right wheel here. This should be fine as is but the same rule as the body can apply if you wish")]
    public GameObject wheelRightBack;

    [Header("Physics Materials")]
    [Tooltip("Add a Physics Material for the tires, To edit in the inspector select the material in the project folder. we recommend a low dynamic and static friction of 0.1, and Minimum Friction Combine")]
    public PhysicMaterial tirePhysicsMat;
    [Tooltip("Add a Physics Material for the body of the vehicle, To edit in the inspector select the material in the project folder. increase Bounciness above 0 will cause stronger bounce on collision")]
    public PhysicMaterial bodyPhysicsMat;

    /// <summary>
    /// Set in Start; Update and FixedUpdate use it, and both run only after Start.
    /// </summary>
    private Rigidbody rbody;
    /// <summary>
    /// Collider holders built in Awake, one per wheel, each carrying a SphereCollider and a
    /// WheelTrain and parented to the car.
    /// </summary>
    private GameObject colLB, colLF, colRB, colRF;
    /// <summary>
    /// Steering pivots for the front wheels: each sits at its wheel's position with the car's
    /// rotation, and the wheel mesh is reparented under it.
    /// </summary>
    private GameObject turnLF, turnRF;

    /// <summary>
    /// inputX is eased toward the Horizontal axis each physics step, while inputY takes the
    /// Vertical axis as is.
    /// </summary>
    [HideInInspector]
    public float inputX, inputY;
    /// <summary>
    /// Sideways speed in the car's local space; its sign decides which way the grip force pushes.
    /// </summary>
    private float xVel;
    /// <summary>
    /// Forward speed in local space; it is negative when rolling backwards, which flips steering,
    /// and its size caps how far the car may turn per step.
    /// </summary>
    [HideInInspector]
    public float zVel;

    /// <summary>
    /// Per-wheel ground contact flags; this class only reads them.
    /// </summary>
    [HideInInspector]
    public bool touchLB, touchLF, touchRB, touchRF;
    /// <summary>
    /// Rebuilt from the touch flags at the start of every Update, so it ranges from 0 to 4.
    /// </summary>
    [HideInInspector]
    public int tiresOnGround;
    /// <summary>
    /// Front and back subsets of tiresOnGround: reverse drive needs a back tire down, and forward
    /// drive needs a front tire down unless airTime is under 0.6 s or boost is on.
    /// </summary>
    private int FtiresOnGround, BtiresOnGround;

    /// <summary>
    /// Drive force is inputY × horsepower × 400 × deltaTime; at 220 and a 0.02 s step, full
    /// throttle pushes 1760.
    /// </summary>
    [Header("Vehicle Tuning")]
    [Tooltip("Want to go faster? Pick a higher number")]
    [ContextMenuItem("Reset 'Horsepower' to default", "resetHorsepower")]
    [Range(0, 3000)]
    public float horsepower = 220f;
    /// <summary>
    /// Used twice: as the easing rate for inputX (steering × 0.2 × deltaTime) and as the turn rate
    /// before the speed cap.
    /// </summary>
    [ContextMenuItem("Reset 'Steering' to default", "resetSteering")]
    [Tooltip("Want responsive steering? Go higher!")]
    [Range(0, 300)]
    public float steering = 70f;
    /// <summary>
    /// Sideways force is −xVel × tireGrip × 140 × deltaTime along the car's right; 100 with xVel 2
    /// and a 0.02 s step gives −560.
    /// </summary>
    [Tooltip("Want to stop drifting sideways so much? Bigger number will help resist the soapy floor")]
    [ContextMenuItem("Reset 'Tire Grip' to default", "resetTireGrip")]
    [Range(0, 1000)]
    public float tireGrip = 100;
    /// <summary>
    /// Copied by value into each WheelTrain in Awake, so changing it afterwards leaves the built
    /// wheels unchanged.
    /// </summary>
    [Tooltip("Want to help your wheels stay on the floor? This will hang the wheels a little more (1 = half wheel radius) 1 or less is recommended")]
    [Range(0, 10)]
    [ContextMenuItem("Reset 'Wheel Hang Distance' to default", "resetWheelHangDistance")]
    public float wheelHangDistance = 1f;
    [Tooltip("Want to make the body swing around like babies rattle? Higher value is better. Each axis can be tweaked. Most times Y can equal 0")]
    [ContextMenuItem("Reset 'Suspension Lengths' to default", "resetSuspensionLengths")]
    public Vector3 suspensionLengths = new Vector3(0.4f, 0, 0.4f);
    [Tooltip("Want to limit the swing strength of the body? A higher value is less swing (more tension)")]
    [Range(0, 100)]
    [ContextMenuItem("Reset 'Suspension Tension' to default", "resetSuspensionTension")]
    public float suspensionTension = 15f;

    /// <summary>
    /// Acts only after a long unstable spell; see Update.
    /// </summary>
    [Tooltip("Did you land on your head? This will fix that and flip you upright")]
    public bool autoCorrectRot = true;

    /// <summary>
    /// airTime counts seconds with no tire touching and is zeroed by any contact; boundSize is the
    /// output of getDiameter and is overwritten for each wheel; unstableTime counts seconds with
    /// fewer than four tires down.
    /// </summary>
    [HideInInspector]
    private float airTime, boundSize = 1, unstableTime;
    [Tooltip("If you want boost car then set this speedboost ON or OFF")]
    [HideInInspector]
    public bool speedboostON = false;
    private float speedboostStrength = 0.5f;

    /// <summary>
    /// Its relativeTorque keeps applying on every step until it is overwritten, which is why the
    /// pause path and each air-pitch branch write it.
    /// </summary>
    private ConstantForce cf;
    /// <summary>
    /// Boost fuel in seconds; 5 shows as a full bar, since the UI fill is boostTime / 5.
    /// </summary>
    [HideInInspector]
    public float boostTime;
    /// <summary>
    /// While true, holding boost never drains boostTime.
    /// </summary>
    private bool boostUnlimited = true;
    public ParticleSystem[] boostParticals;
    public ParticleSystem[] SmallBoostParticals;
    /// <summary>
    /// The sixth child of the CarControlsCanvas object, looked up by index in Awake; reordering
    /// that canvas changes which object this is.
    /// </summary>
    private Image boostBack;
    /// <summary>
    /// Raw Fire2 and Fire1 axes; boost and jump fire only when the axis is exactly 1.
    /// </summary>
    private float jumpAxis, boostAxis;
    /// <summary>
    /// True while the boost effects are on; it is checked so the particle systems are switched only
    /// when the state changes, not on every step.
    /// </summary>
    private bool partical;
    /// <summary>
    /// Armed only when jump is released with two or more tires down; it starts false, so the car
    /// must first settle on the ground before it can jump.
    /// </summary>
    private bool canJump;
    private bool gamePause;
    public GameObject Ball;

    /// <summary>
    /// Cosine between the car's forward and the direction to the ball, set during an airborne
    /// boost; a value above 0.95 means the car faces within about 18 degrees of the ball.
    /// </summary>
    [HideInInspector]
    public float dir;

    /// <summary>
    /// Seconds reverse has been held; releasing reverse does not clear it. Below 0.5 it adds a
    /// sharp backward burst. A neutral spell over 1 s sets it to 1, so after coasting, only a
    /// reverse pressed after 3 s or more of throttle gets the burst again.
    /// </summary>
    [HideInInspector]
    public float car_input_yminus;
    /// <summary>
    /// Seconds with no vertical input; cleared only after 3 s of throttle.
    /// </summary>
    [HideInInspector]
    public float car_input_yzero;
    /// <summary>
    /// Seconds throttle has been held, zeroed whenever input is not forward; under 0.5 it starts
    /// the skid smoke.
    /// </summary>
    [HideInInspector]
    public float car_input_yplus;
    /// <summary>
    /// Sound holder on the same object; entry 2 of its ad list plays on every jump.
    /// </summary>
    private CarSoundTrain CS;

    /// <summary>
    /// Runs before Start, so the wheel colliders, pivots and UI lookup exist before any physics
    /// step. Each wheel is built in turn, and each getDiameter call must come right before its
    /// radius line because boundSize is shared and overwritten for every wheel.
    /// </summary>
    void Awake()
    {
        // RLCameraTrain follows whatever transform is set here.
        Camera.main.GetComponent<RLCameraTrain>().target = gameObject.transform;
        boostBack = GameObject.Find("CarControlsCanvas").transform.GetChild(5).GetComponent<Image>();

        // Reads the back-left mesh bounds; getDiameter writes the result to boundSize for the
        // radius below.
        Mesh colMesh = wheelLeftBack.GetComponentInChildren<MeshFilter>().mesh;
        getDiameter(colMesh);
        colLB = new GameObject("colLB");
        SphereCollider SC = colLB.AddComponent<SphereCollider>();

        // With a child, the wheel object is treated as a holder: the child's scale sets the radius
        // and the holder's position is used as is. Without a child, the wheel's own scale applies
        // and the bounds centre is added as an offset. Example: boundSize 0.7 and a y scale of 2
        // give radius 0.7.
        if (wheelLeftBack.transform.childCount > 0)
        {
            SC.radius = (boundSize / 2) * wheelLeftBack.transform.GetChild(0).transform.lossyScale.y;
            colLB.transform.position = wheelLeftBack.transform.position;
        }
        else
        {
            SC.radius = (boundSize / 2) * wheelLeftBack.transform.lossyScale.y;
            colLB.transform.position = wheelLeftBack.transform.position + colMesh.bounds.center;
        }

        SC.material = tirePhysicsMat;
        SC.center = new Vector3(0, 0, 0);
        colLB.transform.SetParent(gameObject.transform);
        // The new WheelTrain is told the car, the visible wheel, which corner it is and the hang
        // distance.
        WheelTrain tempWheel = colLB.AddComponent<WheelTrain>();
        tempWheel.vehicleObj = gameObject;
        tempWheel.wheelObj = wheelLeftBack;
        tempWheel.wheelLB = true;
        tempWheel.wheelHangDistance = wheelHangDistance;
        // Back wheels hang straight from the car, so they never turn.
        wheelLeftBack.transform.SetParent(gameObject.transform);


        colMesh = wheelLeftFront.GetComponentInChildren<MeshFilter>().mesh;
        getDiameter(colMesh);
        colLF = new GameObject("colLF");
        SC = colLF.AddComponent<SphereCollider>();

        if (wheelLeftFront.transform.childCount > 0)
        {
            SC.radius = (boundSize / 2) * wheelLeftFront.transform.GetChild(0).transform.lossyScale.y;
            colLF.transform.position = wheelLeftFront.transform.position;
        }
        else
        {
            SC.radius = (boundSize / 2) * wheelLeftFront.transform.lossyScale.y;
            colLF.transform.position = wheelLeftFront.transform.position + colMesh.bounds.center;
        }

        SC.material = tirePhysicsMat;
        SC.center = new Vector3(0, 0, 0);
        colLF.transform.SetParent(gameObject.transform);
        tempWheel = colLF.AddComponent<WheelTrain>();
        tempWheel.vehicleObj = gameObject;
        tempWheel.wheelObj = wheelLeftFront;
        tempWheel.wheelLF = true;
        tempWheel.wheelHangDistance = wheelHangDistance;
        // The pivot sits at the wheel position and is aligned with the car. The wheel becomes its
        // child and the pivot is passed to WheelTrain as turnObj, so turning the pivot carries the
        // wheel with it.
        turnLF = new GameObject("turnLF");
        turnLF.transform.SetParent(gameObject.transform);
        turnLF.transform.position = wheelLeftFront.transform.position;
        turnLF.transform.rotation = gameObject.transform.rotation;
        wheelLeftFront.transform.SetParent(turnLF.transform);
        tempWheel.turnObj = turnLF;
        tempWheel.frontTire = true;


        // Same steps as the back-left wheel.
        colMesh = wheelRightBack.GetComponentInChildren<MeshFilter>().mesh;
        getDiameter(colMesh);
        colRB = new GameObject("colRB");
        SC = colRB.AddComponent<SphereCollider>();

        if (wheelRightBack.transform.childCount > 0)
        {
            SC.radius = (boundSize / 2) * wheelRightBack.transform.GetChild(0).transform.lossyScale.y;
            colRB.transform.position = wheelRightBack.transform.position;
        }
        else
        {
            SC.radius = (boundSize / 2) * wheelRightBack.transform.lossyScale.y;
            colRB.transform.position = wheelRightBack.transform.position + colMesh.bounds.center;
        }

        SC.material = tirePhysicsMat;
        SC.center = new Vector3(0, 0, 0);
        colRB.transform.SetParent(gameObject.transform);
        tempWheel = colRB.AddComponent<WheelTrain>();
        tempWheel.vehicleObj = gameObject;
        tempWheel.wheelObj = wheelRightBack;
        tempWheel.wheelRB = true;
        tempWheel.wheelHangDistance = wheelHangDistance;
        wheelRightBack.transform.SetParent(gameObject.transform);


        // Same steps as the front-left wheel, with its own pivot turnRF.
        colMesh = wheelRightFront.GetComponentInChildren<MeshFilter>().mesh;
        getDiameter(colMesh);
        colRF = new GameObject("colRF");
        SC = colRF.AddComponent<SphereCollider>();

        if (wheelRightFront.transform.childCount > 0)
        {
            SC.radius = (boundSize / 2) * wheelRightFront.transform.GetChild(0).transform.lossyScale.y;
            colRF.transform.position = wheelRightFront.transform.position;
        }
        else
        {
            SC.radius = (boundSize / 2) * wheelRightFront.transform.lossyScale.y;
            colRF.transform.position = wheelRightFront.transform.position + colMesh.bounds.center;
        }

        SC.material = tirePhysicsMat;
        SC.center = new Vector3(0, 0, 0);
        colRF.transform.SetParent(gameObject.transform);
        tempWheel = colRF.AddComponent<WheelTrain>();
        tempWheel.vehicleObj = gameObject;
        tempWheel.wheelObj = wheelRightFront;
        tempWheel.wheelRF = true;
        tempWheel.wheelHangDistance = wheelHangDistance;
        turnRF = new GameObject("turnRF");
        turnRF.transform.SetParent(gameObject.transform);
        turnRF.transform.position = wheelRightFront.transform.position;
        turnRF.transform.rotation = gameObject.transform.rotation;
        wheelRightFront.transform.SetParent(turnRF.transform);
        tempWheel.turnObj = turnRF;
        tempWheel.frontTire = true;

        // FixedUpdate uses this for the jump sound.
        CS = gameObject.GetComponent<CarSoundTrain>();
    }


    /// <summary>
    /// Runs after Awake, so boostBack already exists here. Boost starts at 5 s, which shows a full
    /// bar.
    /// </summary>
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
    /// Takes a wheel's diameter from its mesh bounds. When two axes are exactly equal, that shared
    /// size is used; otherwise the largest axis wins. Example: size (0.3, 0.7, 0.7) gives 0.7 from
    /// the z == y branch, and (0.3, 0.6, 0.7) gives 0.7 as the largest. The float sizes must match
    /// exactly for one of the first three branches to apply.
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
    /// <summary>
    /// True once a mid-air second jump has been armed; cleared only by releasing jump with two or
    /// more tires down.
    /// </summary>
    bool Second_jump;
    // Update is called once per frame
    void Update()
    {
        // The counts are rebuilt from scratch every frame. Any touching wheel zeroes airTime, so
        // airTime grows only while all four wheels are off the ground.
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

        // Having fewer than four tires down, even one missing, counts as unstable.
        if (tiresOnGround >= 4)
        {
            unstableTime = 0;
        }
        else
        {
            unstableTime += Time.deltaTime;
        }

       

        // The car is reset only when it has been unstable for over 10 s and moves slower than 2.
        // Rotation is set to identity, which also zeroes the heading. unstableTime goes back to 6,
        // so a car that is still unstable is reset again 4 s later.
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
    /// Sets the fuel outright instead of adding to it, and redraws the bar; refilltime 2.5 shows it
    /// half full.
    /// </summary>
    public void BoostRefill(float refilltime)
    {
        boostTime = refilltime;
        boostBack.fillAmount = refilltime / 5;
    }
    bool Can_land;
    public ParticleSystem[] SkidSmoke;
    public bool Smokepartical;
    private bool notapply;

    /// <summary>
    /// Reads input and applies every driving force once per physics step, using the counts and
    /// timers Update last produced. Forces use ForceMode.Force unless another mode is passed.
    /// </summary>
    void FixedUpdate()
    {
        // While paused, the pitch torque is cleared and an active boost is switched off; nothing
        // else runs, so the inputs are not even read.
        if (TrainingManager.Instance.gamePause)
        {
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
      
        // SmoothStep clamps its third argument to 0..1 and eases it. With steering 70 and a 0.02 s
        // step (t 0.28), inputX moves about 19% of the way to the axis value each step; at
        // steering 250 or more, t reaches 1 and the axis value is taken as is.
        inputX = Mathf.SmoothStep(inputX, CrossPlatformInputManager.GetAxis("Horizontal"), steering * 0.2f * Time.deltaTime);
        inputY = CrossPlatformInputManager.GetAxis("Vertical");
        boostAxis = CrossPlatformInputManager.GetAxis("Fire1");
        jumpAxis = CrossPlatformInputManager.GetAxis("Fire2");

        // In the air, the boost turns the car toward the ball at 180 degrees per second. Once the
        // car faces the ball, each step adds an 80 impulse toward it plus a force equal and
        // opposite to the car's weight; until then, an extra weight force pulls the car down. On
        // the ground, the boost adds a forward acceleration of 40.
        if (speedboostON == true)
        {
            if (airTime > 0)
            {
                Quaternion heading = Quaternion.LookRotation(TrainingManager.Instance.Ball.transform.position - transform.position);

                Vector3 forward = TrainingManager.Instance.Ball.transform.position - transform.position;
                forward.Normalize();
                dir = Vector3.Dot(transform.forward, forward);

                transform.rotation = Quaternion.RotateTowards(transform.rotation, heading, 180 * Time.deltaTime);
                if (dir > 0.95f)
                {
                    // (position − ball) scaled by −80 points toward the ball.
                    rbody.AddForce(Vector3.Normalize(transform.position - TrainingManager.Instance.Ball.transform.position) * -80, ForceMode.Impulse);
                    rbody.AddForce(Physics.gravity * rbody.mass * -1);
                }
                else
                {
                    rbody.AddForce(Physics.gravity * rbody.mass);
                }
            }
            else
            {
                rbody.AddForce(transform.forward * rbody.mass * 40f);
            }
        }

        // Local-space velocity: x is sideways, z is forward.
        xVel = transform.InverseTransformDirection(rbody.velocity).x;
        zVel = transform.InverseTransformDirection(rbody.velocity).z;

        //Vertical force and stabilizer force (helps when driving)
        if (inputY > 0)
        {
            // Skid smoke plays during the first half second of throttle.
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
            // Throttle drives only with a front tire down, within 0.6 s of leaving the ground, or
            // while boosting.
            if (FtiresOnGround > 0 || airTime < 0.6f || speedboostON == true)
            {
                rbody.AddForce(inputY * transform.forward * (horsepower * 400) * Time.deltaTime);
            }
            // With no front tire down the smoke stops, even within the first half second.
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
            // After 3 s of throttle, the reverse and neutral timers clear, which re-enables the
            // reverse burst.
            if (car_input_yplus > 3f)
            {
                car_input_yminus = 0;
                car_input_yzero = 0;
            }
        }
        else if (inputY < 0)
        {
            car_input_yminus += Time.deltaTime;
            // The backward burst of mass × 100 applies while reverse has been held for under 0.5 s
            // in total since car_input_yminus was last cleared.
            if (car_input_yminus < 0.5f)
            {

                rbody.AddForce(transform.forward * rbody.mass * -100f);

            }
            // Reverse drive needs a back tire down and uses the same force formula as throttle.
            if (BtiresOnGround > 0)
            {
                rbody.AddForce(inputY * transform.forward * (horsepower * 400) * Time.deltaTime);
            }
            car_input_yplus = 0;
        }
        else
        {
            car_input_yzero += Time.deltaTime;
            // Coasting for over 1 s pushes car_input_yminus past the burst window.
            if (car_input_yzero > 1f)
            {
                car_input_yminus = 1f;
            }
            car_input_yplus = 0;
        }
        // Grip and downforce apply with any tire down or during the first 0.3 s of air. Downforce
        // grows with forward speed: zVel 10 and a 0.02 s step give 1000 downward. Later in the
        // air, an extra force of twice the car's weight applies unless boosting. At exactly 0.3 s,
        // only the boosting branch can run.
        if (tiresOnGround > 0 || airTime < 0.3f)
        {
            rbody.AddForce(transform.right* xVel * -(tireGrip * 140) * Time.deltaTime);
            rbody.AddForce(transform.up * (Mathf.Abs(zVel) * -5000) * Time.deltaTime);
        }
        else if(airTime > 0.3f && !speedboostON)
        {
            rbody.AddForce(Physics.gravity * rbody.mass * 2);
        }
        else if (speedboostON == true)
        {
            // An airborne boost lets inputX push along world X, not along the car's right.
            rbody.AddForce(new Vector3(inputX, 0, 0) * rbody.mass * 3);
        }

        //Steering
        float steeringEffectiveness = inputX * Time.deltaTime * steering;
        // The turn per step is capped at ±|zVel| × 0.2, so a car at rest cannot turn. Example:
        // inputX 1, steering 70 and a 0.02 s step give 1.4, which is capped to 1.0 at zVel 5, and
        // the car yaws 2 degrees.
        if (steeringEffectiveness > Mathf.Abs(zVel * 0.2f))
        {
            steeringEffectiveness = Mathf.Abs(zVel * 0.2f);
        }
        else if (steeringEffectiveness < Mathf.Abs(zVel * 0.2f) * -1)
        {
            steeringEffectiveness = Mathf.Abs(zVel * 0.2f) * -1;
        }
        // Reversing flips the sign, so the same stick direction turns the other way when backing
        // up.
        if (zVel < 0)
        {
            steeringEffectiveness *= -1f;
        }

        // airTime is 0 whenever any tire touches, so steering works with one wheel down but not in
        // the air.
        if (airTime <= 0)
        {
           transform.Rotate(0, steeringEffectiveness * 2, 0);
        }

        //Speed boost logic
        if (boostAxis == 1)
        {
            if (tiresOnGround >= 0)
            {
                // Boost runs while fuel is left. The first step with fuel sets speedboostON and
                // swaps the large particle systems in for the small ones. Fuel drains only when
                // boostUnlimited is false, and the bar tracks boostTime / 5.
                if (boostTime > 0)
                {
                    // The smoke burst starts only while Smokepartical is false, and this sets it
                    // true.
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
                    if (boostUnlimited == false)
                    {
                        boostTime -= Time.deltaTime;
                    }
                    boostBack.fillAmount = boostTime / 5;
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
                    // Boosting with no front tire down keeps the smoke off.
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
                    // Out of fuel: the boost is switched off the same way as on release or pause.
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
            // Releasing boost (the axis is not exactly 1) switches the effects back and clears
            // speedboostON.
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

        //Jump logic
        if (jumpAxis == 1)
        {
            // A press jumps from two or more tires, or in the air once a second jump is armed.
            // canJump makes each press fire once, because holding jump keeps the re-arming
            // branches below from running.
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
                    // Above a height of 20, the jump adds 40 along the car's up axis, a velocity
                    // change of 80 toward the ball, and a force that cancels the car's weight for
                    // this step.
                    if (transform.position.y > 20f)
                    {
                        rbody.velocity = rbody.velocity + transform.up * 40f;
                        rbody.AddForce(Vector3.Normalize(transform.position - TrainingManager.Instance.Ball.transform.position) * -80, ForceMode.VelocityChange);
                        rbody.AddForce(Physics.gravity * rbody.mass * -1);
                    }
                    else if (Second_jump == true)
                    {
                        // Lerp clamps its third argument, so jumpPower reaches 1.9 only once airTime
                        // is 1 or more. Example: airTime 0.7 gives 1.51 and the smaller 20 push.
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
                        // A plain ground jump adds 20 along the car's up axis, which is not world
                        // up when the car is tilted.
                        rbody.velocity = rbody.velocity + transform.up * 20f;
                    }
                }
            }
        }
        else if (tiresOnGround >= 2)
        {
            // Releasing jump with two or more tires down re-arms the ground jump and drops any
            // armed second jump.
            canJump = true;
            Second_jump = false;
        }
        else if (airTime > 0.5 && airTime < 2 && canJump == false && Second_jump == false && jumpAxis == 0)
        {
            // A second jump is armed once, between 0.5 and 2 s into a flight, only if the first
            // jump was used and jump is released. After it fires, canJump stays false and
            // Second_jump stays true, so there is no third jump before landing. A car that rolled
            // off an edge without jumping gets no air jump.
            Second_jump = true;
            canJump = true;
        }
        //Body mass drifting force logic
        if (!TrainingManager.Instance.forceone)
        {
            // Air pitch: without boost, throttle in either direction tilts the airborne car with
            // ±10000 relative torque about its local x. With boost held, only |inputY| over 0.5
            // tilts it, at ±2000. Touching the ground, or any other input, zeroes the torque. When
            // forceone is set, this block is skipped and the last torque stays in force.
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
                cf.relativeTorque = new Vector3(0, 0, 0);
            }
        }
    }
}
