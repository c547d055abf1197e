/*
 * Places and aims the camera each physics step, either behind the car facing the ball or trailing
 * the car with damped rotation and height. GameManager's ballCam flag picks the mode. Other code
 * must assign target and lookatTarget, since both are hidden from the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class RLCamera : MonoBehaviour
{
    [HideInInspector]
    public Transform target;
    [HideInInspector]
    public Transform lookatTarget;

    public float ballCamDistance = 10f;
    public float ballCamHeight = 2f;
    
    public float carCamDistance = 10f;
    public float carCamHeight = 2f;

	private Vector3 lookatTargetLastPosition;
	private Vector3 ballCamOffset;
    private Vector3 diff;

	[SerializeField] private float rotationDamping = 1.74f;
    [SerializeField] private float heightDamping = 5.0f;

    public float Max_LookAt_height = 60;
    public float Difference_Y;
    public float Distance_Y;
   public float Distance_in_m;


    public float valHeight;
    public bool tmp;

    void Awake()
    {
        tmp = false;
        
        ballCamOffset = new Vector3(0f, ballCamHeight, 0f);
    }
    
    // Update is called once per frame
    void FixedUpdate()
    {
		
		if (target)
		{
            if (GameManager.Instance.ballCam)    
            {
                if (lookatTarget)
                {
					// The aim point is the ball lowered by Difference_Y, which eases toward 15
					// while the ball is close to and well above the car.
					lookatTargetLastPosition = lookatTarget.position - new Vector3(0,Difference_Y,0);
                    Distance_Y = lookatTargetLastPosition.y - target.transform.position.y;
                    Distance_in_m = Vector3.Distance(target.transform.position, new Vector3(lookatTarget.transform.position.x, 0, lookatTarget.transform.position.z));
                    // The distance from the car to the ground point under the ball, minus 6.
                    Distance_in_m = Distance_in_m - 6;

                    // Farther balls allow a higher look point: the cap eases toward 60, 40 or 5
                    // across the 200 and 130 distance bands.
                    if (Distance_in_m >= 200){
                        Max_LookAt_height = Mathf.Lerp(Max_LookAt_height, 60, Time.deltaTime * 1.5f);
					}else if (Distance_in_m >= 130){
						Max_LookAt_height = Mathf.Lerp(Max_LookAt_height, 40, Time.deltaTime * 1.5f);
					}else{
						Max_LookAt_height = Mathf.Lerp(Max_LookAt_height, 5, Time.deltaTime * 1.5f);
					}

					if (Distance_Y <= Max_LookAt_height)
					{
                        if (Distance_in_m < 100 && Distance_Y > 10)
                        {
                            print("ITs in");
							Difference_Y = Mathf.Lerp(Difference_Y ,15, Time.deltaTime);
						}else{
							Difference_Y = Mathf.Lerp(Difference_Y, 0, Time.deltaTime);
						}
						transform.LookAt(lookatTargetLastPosition);
					}else{
						// The ball is above the cap, so the aim is lowered by the excess to sit
						// exactly Max_LookAt_height above the car. For example, a ball 80 above
						// with a cap of 60 gives an aim 60 above.
						transform.LookAt(lookatTargetLastPosition - new Vector3(0, Distance_Y - Max_LookAt_height, 0));
					}
                }else{
					transform.LookAt(lookatTargetLastPosition);
				}

                ballCamOffset  = new Vector3(0f, ballCamHeight, 0f);
                // This is the flat direction from ball to car; offsetting the camera along it
                // keeps the car between the camera and the ball.
                diff = new Vector3(target.position.x, 0, target.position.z) - new Vector3(lookatTargetLastPosition.x, 0, lookatTargetLastPosition.z);
                Vector3 defPos = target.transform.position + ballCamOffset + (diff.normalized * ballCamDistance);
                // Keeps the camera at least 0.5 above zero height.
                if (defPos.y < .5f) defPos = new Vector3(defPos.x, .5f, defPos.z);
                transform.position = defPos;
            }
            else
            {
                CarFollow();
			}
		} 
    }

	void CarFollow(){
        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + carCamHeight;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Angle and height ease toward the car's values at damping times delta, so the camera lags
        // on turns and jumps.
        currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

        transform.position = target.position;
        transform.position -= currentRotation * Vector3.forward * carCamDistance;

        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        transform.LookAt (target);
	}

    public void CarHeightChange(Slider s)
    {
        valHeight = s.value;
        ballCamHeight = valHeight;
        carCamHeight = valHeight;
    }

    public void CarDistanceChange(Slider s)
    {
        valHeight = s.value;
        ballCamDistance = valHeight;
        carCamDistance = valHeight;
    }
}
