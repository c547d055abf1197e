/*
 * Makes this object's Text cycle ".", "..", "..." and empty, 0.1 seconds apart, as a loading
 * animation that repeats until its coroutines stop.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AnimtedDots : MonoBehaviour {

	private Text Dots;

	void Start () {
		Dots = GetComponent<Text>();	
		StartCoroutine(Load ());
	}

	IEnumerator  Load () {
		yield return new WaitForSeconds(.1f);
		Dots.text = ".";
		yield return new WaitForSeconds(.1f);
		Dots.text = "..";
		yield return new WaitForSeconds(.1f);
		Dots.text =	"...";	
		yield return new WaitForSeconds(.1f);
		Dots.text =	string.Empty;	
		// Each pass starts a fresh coroutine instead of looping inside this one.
		StartCoroutine (Load());
	}
	
}
