/*
 * Places the main camera each physics step in one of two modes, chosen by TrainingManager.ballCam.
 * The ball cam keeps the car between the camera and the ball; the chase cam eases behind the car's
 * heading. Nothing happens until target is set, which FunCarControllerTrain.Awake does.
 */
using UnityEngine;

public class RLCameraTrain : MonoBehaviour
{

    [HideInInspector]
    public Transform target;

    [HideInInspector]
    public Transform lookatTarget;
    private Vector3 lookatTargetLastPosition;
    /// <summary>
    /// Raises the ball-cam position 2 above the car.
    /// </summary>
    private Vector3 ballCamOffset;
    private Vector3 diff;

    private float ballCamDistance = 10f;
    private float ballCamHeight = 2f;

    private float carCamDistance = 10f;
    private float carCamHeight = 2f;

    private float rotationDamping = 5f;
    private float heightDamping = 5f;

    void Awake()
    {
        ballCamOffset = new Vector3(0, ballCamHeight, 0);
    }

    void FixedUpdate()
    {
        if (target)
        {
            if (TrainingManager.Instance.ballCam)
            {
                // If lookatTarget is unset, the last seen position is reused, or the origin if
                // none was ever seen.
                if (lookatTarget)
                {
                    lookatTargetLastPosition = lookatTarget.position;
                }

                transform.LookAt(lookatTargetLastPosition);
                // Flat direction from the ball to the car; the camera sits 10 past the car along
                // it, so the car stays between the camera and the ball.
                diff = new Vector3(target.position.x, 0, target.position.z) - new Vector3(lookatTargetLastPosition.x, 0, lookatTargetLastPosition.z);
                transform.position = target.transform.position + ballCamOffset + diff.normalized * ballCamDistance;
            }
            else
            {
                float wantedRotationAngle = target.eulerAngles.y;
                float wantedHeight = target.position.y + carCamHeight;
                float currentRotationAngle = transform.eulerAngles.y;
                float currentHeight = transform.position.y;

                // Yaw and height ease toward the target. In FixedUpdate, deltaTime is the fixed
                // step, so with damping 5 and a 0.02 s step each step closes 10% of the gap.
                currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
                currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
                var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

                transform.position = target.position;
                // The camera is placed 10 behind along the eased yaw, and its height is then
                // replaced with the eased height.
                transform.position -= currentRotation * Vector3.forward * carCamDistance;
                transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
                transform.LookAt(target);
            }
        }
    }
}
