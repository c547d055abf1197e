/*
 * Loads numbered car images from the persistent data folder into CarMaterials one at a time, each
 * coroutine starting the next once its file is read, and moves a progress slider as it goes.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class AssignMaterial : MonoBehaviour {

	public Material[] CarMaterials;
	int imgNum=0;
	public Slider Slider;
	public GameObject Panel;
	public Text Stats;
	public Text DownLoadError;

	int k = 1;
	
	void OnEnable()
	{
		
		StartCoroutine(Load());
	}
	IEnumerator Load()
	{
		
		WWW www = new WWW("file:///" + Application.persistentDataPath + "/Car" + k + ".jpg");
		
		yield return www;
		if (www.isDone)
		{

			CarMaterials[imgNum].mainTexture = www.texture;
			imgNum++;
			Stats.text = "" + imgNum + "/" + Slider.maxValue;
			Slider.value = imgNum;
			k++;
			www.Dispose ();
			GC.Collect ();

			print("Imgnumber\t" + k);
		} 
		// Files Car1 to Car45 fill CarMaterials[0] to [44], so imgNum reaches 45 here and the
		// chain ends by calling imageDownloader.Run.
		if (imgNum > 44)
		{
			GetComponent<imageDownloader>().Run();
		}
		else
		{
			StartCoroutine(Load());
		}
	}
}
