using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CarSound : MonoBehaviour {

	private FunCarController fcc;
	private Rigidbody rbody;
	public AudioSource[] ad;
	private float rbodyvel;
	private float difPitch;

	void Start () {
		fcc = GetComponent<FunCarController>();
		rbody = GetComponent<Rigidbody>();
		// ad[0] is the engine, ad[1] the boost and ad[2] the jump sound FunCarController plays.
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
		// Pitch rises from 0.5 at rest to 1 at speed 100 and holds there.
		if (rbodyvel <= 100){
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
