/*
 * Drives the car's engine and boost sounds from speed, throttle input and boost state, updated ten
 * times a second rather than every frame.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CarSoundTrain : MonoBehaviour {

	private FunCarControllerTrain fcc;
	private Rigidbody rbody;
	public AudioSource[] ad;
	private float rbodyvel;
	private float difPitch;

	void Start () {
		fcc = GetComponent<FunCarControllerTrain>();
		rbody = GetComponent<Rigidbody>();
		ad = GetComponents<AudioSource>();
		difPitch = 0.5f;
		ad[0].Play();
		InvokeRepeating("SoundMaster", 0, 0.1f);
	}

	void SoundMaster(){
		rbodyvel = rbody.velocity.magnitude;

		if (CrossPlatformInputManager.GetAxis("Vertical") != 0) {
			ad[0].volume = .7f;
		}else{
			ad[0].volume = .4f;
		}
		if (rbodyvel <= 100){
			// Pitch climbs from 0.5 at rest to 1 at speed 100 (speed 50 gives 0.75), so it meets
			// the capped branch without a jump.
			ad[0].pitch = (rbodyvel * difPitch)/100 + .5f;
		}else{
			ad[0].pitch = 1;
		}

		if (fcc.speedboostON){
			if (!ad[1].isPlaying){
				ad[1].Play();
			}
		}else{
			if (ad[1].isPlaying){
				ad[1].Stop();
			}
		}
	}
}
