using UnityEngine;

/// <summary>
/// Sits on one of the four sphere colliders FunCarControllerTrain builds in Awake. It reports that
/// corner's ground contact to the controller's touch flags, turns the front pivot with the steering
/// input, spins the wheel mesh with the forward speed and lets the mesh hang while off the ground.
/// </summary>
public class WheelTrain : MonoBehaviour
{
    [HideInInspector]
    public GameObject vehicleObj;
    [HideInInspector]
    public GameObject wheelObj;
    [HideInInspector]
    public bool wheelLB, wheelLF, wheelRB, wheelRF;
    [HideInInspector]
    public float wheelHangDistance;
    [HideInInspector]
    public GameObject turnObj;
    [HideInInspector]
    public bool frontTire;

    // Full stick turns the front pivot this many degrees around the car's up axis.
    private float maxSteerAngle = 30f;

    private FunCarControllerTrain fcc;
    private float radius = 0.5f;
    private Vector3 restPos;
    private bool touching;

    void Start()
    {
        fcc = vehicleObj.GetComponent<FunCarControllerTrain>();
        radius = GetComponent<SphereCollider>().radius;
        // Read here, after the controller has parented the mesh to the car or to its turn pivot.
        restPos = wheelObj.transform.localPosition;
    }

    void OnCollisionStay(Collision col)
    {
        SetTouch(true);
    }

    void OnCollisionExit(Collision col)
    {
        SetTouch(false);
    }

    void SetTouch(bool on)
    {
        touching = on;
        FunCarControllerTrain car = vehicleObj.GetComponent<FunCarControllerTrain>();
        if (wheelLB) car.touchLB = on;
        if (wheelLF) car.touchLF = on;
        if (wheelRB) car.touchRB = on;
        if (wheelRF) car.touchRF = on;
    }

    void Update()
    {
        if (frontTire)
        {
            // The pivot is a child aligned with the car, so a local yaw turns it around the car's up.
            turnObj.transform.localRotation = Quaternion.Euler(0, fcc.inputX * maxSteerAngle, 0);
        }

        // Rolling without slip: zVel / radius radians per second. Example: zVel 10 on radius 0.5
        // turns about 1146 degrees per second.
        wheelObj.transform.Rotate(fcc.zVel / radius * Mathf.Rad2Deg * Time.deltaTime, 0, 0);

        // 1 = half a wheel radius below the rest point, along the car's down, while off the ground.
        Vector3 rest = wheelObj.transform.parent.TransformPoint(restPos);
        if (touching)
        {
            wheelObj.transform.position = rest;
        }
        else
        {
            wheelObj.transform.position = rest - vehicleObj.transform.up * (wheelHangDistance * radius / 2);
        }
    }
}
