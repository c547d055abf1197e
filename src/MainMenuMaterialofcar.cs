using UnityEngine;
using System.Collections;
using System;
using System.IO;
using ObvaTro;
public class MainMenuMaterialofcar : MonoBehaviour {

	public GameObject Panel;
	public bool AlreadyLoaded=false;

	public ParticleSystem[] smallBoostParical;
	public ParticleSystem[] BigBosstparticle;
	
	public Material[] Textures;

	string textureNumber;


	void OnEnable()
	{
		for (int i = 0; i < smallBoostParical.Length; i++) 
		{
			smallBoostParical [i].gameObject.SetActive (true);
		}

		for (int j = 0; j < BigBosstparticle.Length; j++) 
		{
			BigBosstparticle [j].gameObject.SetActive (true);
		}

		if (!AlreadyLoaded)
		{
			Panel.SetActive(true);
			
			StartCoroutine(Load());
			
		}
	}
	
	public void WhenDown()
	{
		StartCoroutine(Load());
	}
	IEnumerator Load()
	{
		int k = int.Parse (gameObject.name);

		if(k==1)
			k=0;

		else
			k -= 2;

		string previosVal = PlayerPrefs.GetString("Car"+(k+1)+"LastSelectedMaterial");
		print("Texture Loaded\t"+previosVal);
		string str=null;
		if (string.IsNullOrEmpty(previosVal))
		{
			str="0";
		}
		else
		{
			str=AesEncryptor.Decrypt(previosVal).ToString();
			
		}

		if (str=="0")
		{
			if(k==0)
				str="1";
			
			else if(k==1)
				str="6";
			
			else if(k==2)
				str="11";
			
			else if(k==3)
				str="16";
			
			else if(k==4)
				str="21";
			
			else if(k==5)
				str="26";
			
			else if(k==6)
				str="31";
			
			else if(k==7)
				str="36";

			else if(k==8)
				str="41";
		}

		if (k == 0) 
		{
			if (File.Exists (Application.persistentDataPath + "/Car" + str + ".jpg")) {

				textureNumber = str;
				
				WWW www = new WWW ("file:///" + Application.persistentDataPath + "/Car" + str + ".jpg");
				
				yield return www;
				
				if (www.isDone) {
					
					Texture2D Textures = new Texture2D (1024, 1024);
					
					www.LoadImageIntoTexture (Textures);
					www.Dispose();
					GC.Collect();
					
					Material[] mats = gameObject.transform.GetChild (0).GetComponent<MeshRenderer> ().sharedMaterials;
					Destroy(mats[1].mainTexture);
					Destroy(mats[0].mainTexture);
					GC.Collect();
					
					mats [1].mainTexture = Textures;
					mats [0].mainTexture = Textures;
					
					
					gameObject.transform.GetChild (0).GetComponent<MeshRenderer> ().sharedMaterials = mats;
					
					Destroy(gameObject.transform.GetChild (1).GetComponent<MeshRenderer> ().sharedMaterial.mainTexture);
					gameObject.transform.GetChild (1).GetComponent<MeshRenderer> ().sharedMaterial.mainTexture = Textures;
					GC.Collect();
					
				}
				
			}
		} 
		else 
		{
			if (File.Exists (Application.persistentDataPath + "/Car" + str + ".jpg")) {

				textureNumber = str;
				
				WWW www = new WWW ("file:///" + Application.persistentDataPath + "/Car" + str + ".jpg");
				
				yield return www;
				
				if (www.isDone) {
					
					Texture2D Textures = new Texture2D (1024, 1024);
					
					www.LoadImageIntoTexture (Textures);
					www.Dispose();
					GC.Collect();
					
					Material[] mats = gameObject.transform.GetChild (0).GetComponent<MeshRenderer> ().sharedMaterials;
					Destroy(mats[0].mainTexture);
					
					Destroy(mats[1].mainTexture);
					GC.Collect();
					
					mats [0].mainTexture = Textures;
					
					mats [1].mainTexture = Textures;
					
					gameObject.transform.GetChild (0).GetComponent<MeshRenderer> ().sharedMaterials = mats;

				    Destroy(gameObject.transform.GetChild (1).GetComponent<MeshRenderer> ().sharedMaterial.mainTexture);
					gameObject.transform.GetChild (1).GetComponent<MeshRenderer> ().sharedMaterial.mainTexture = Textures;
					GC.Collect();
					
				}
				
			}
		}
		NetworkManager.Instance.MaterialSelect = int.Parse (str);
		
		AlreadyLoaded = true;
		Panel.SetActive(false);
		
		Changecolorbosster (NetworkManager.Instance.MaterialSelect);
		
	}

	public void BoostPress()
	{
		for (int i = 0; i < smallBoostParical.Length; i++) 
		{
			smallBoostParical[i].Stop();
		}

		for (int j = 0; j < BigBosstparticle.Length; j++) 
		{
			BigBosstparticle[j].Play();
		}
	}

	public void BoostUp()
	{
		for (int i = 0; i < smallBoostParical.Length; i++) 
		{
			smallBoostParical[i].Play();
		}
		
		for (int j = 0; j < BigBosstparticle.Length; j++) 
		{
			BigBosstparticle[j].Stop();
		}
	}

	public void Changecolorbosster(int y)
	{
		for (int i = 0; i < smallBoostParical.Length; i++) 
		{
			smallBoostParical [i].startColor = transform.parent.GetComponent<BoosterColors>().Boostercolors[y];
		}
		
		for (int j = 0; j < BigBosstparticle.Length; j++) 
		{
			BigBosstparticle [j].startColor = transform.parent.GetComponent<BoosterColors>().Boostercolors[y];
		}
	}

	void OnDisable()
	{
		for (int i = 0; i < smallBoostParical.Length; i++) 
		{
			smallBoostParical [i].gameObject.SetActive (false);
		}

		for (int j = 0; j < BigBosstparticle.Length; j++) 
		{
			BigBosstparticle [j].gameObject.SetActive (false);
		}
	}
	
	public void TextureToPhotonplayer()
	{
		PhotonNetwork.player.SelectedTextureOfTheCar = textureNumber;
	}
}
