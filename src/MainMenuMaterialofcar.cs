/*
 * Shows a menu car with its last chosen texture and drives its booster particles. On enable it
 * turns the particle objects on and, the first time, shows Panel while Load reads the car's saved
 * texture number, loads that image from disk onto the body and the second child, records the
 * number in NetworkManager and recolors the boosters. BoostPress and BoostUp swap between the
 * small and big particle sets, and TextureToPhotonplayer passes the loaded texture number on to
 * the network player.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using ObvaTro;
public class MainMenuMaterialofcar : MonoBehaviour {

	public GameObject Panel;
	/// <summary>
	/// Set when Load finishes; it stops later enables from reloading, though WhenDown still starts
	/// a load.
	/// </summary>
	public bool AlreadyLoaded=false;

	public ParticleSystem[] smallBoostParical;
	public ParticleSystem[] BigBosstparticle;
	
	public Material[] Textures;

	/// <summary>
	/// Texture number of the last image found on disk; it stays null until a load finds its file,
	/// and it is what TextureToPhotonplayer sends.
	/// </summary>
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
		// The object's name must be a whole number; name 1 gives index 0 and any other name n
		// gives n minus 2, so name 4 reads key Car3LastSelectedMaterial.
		int carIndex = int.Parse (gameObject.name);

		if(carIndex==1)
			carIndex=0;

		else
			carIndex -= 2;

		string previosVal = PlayerPrefs.GetString("Car"+(carIndex+1)+"LastSelectedMaterial");
		print("Texture Loaded\t"+previosVal);
		string str=null;
		if (string.IsNullOrEmpty(previosVal))
		{
			str="0";
		}
		else
		{
			str=AesEncryptor.Decrypt(previosVal);
			
		}

		// With no saved choice the car gets its first texture, 5 × carIndex + 1, so index 2 gives
		// 11; an index outside 0 to 8 keeps 0.
		if (str=="0")
		{
			if(carIndex==0)
				str="1";
			
			else if(carIndex==1)
				str="6";
			
			else if(carIndex==2)
				str="11";
			
			else if(carIndex==3)
				str="16";
			
			else if(carIndex==4)
				str="21";
			
			else if(carIndex==5)
				str="26";
			
			else if(carIndex==6)
				str="31";
			
			else if(carIndex==7)
				str="36";

			else if(carIndex==8)
				str="41";
		}

		if (carIndex == 0) 
		{
			if (File.Exists (Application.persistentDataPath + "/Car" + str + ".jpg")) {

				textureNumber = str;
				
				WWW www = new WWW ("file:///" + Application.persistentDataPath + "/Car" + str + ".jpg");
				
				yield return www;
				
				if (www.isDone) {
					
					Texture2D texture = new Texture2D (1024, 1024);
					
					www.LoadImageIntoTexture (texture);
					www.Dispose();
					GC.Collect();
					
					// Old textures are destroyed before the new one is set so they are freed;
					// sharedMaterials changes the materials themselves, so every renderer using
					// them shows the new image.
					Material[] mats = gameObject.transform.GetChild (0).GetComponent<MeshRenderer> ().sharedMaterials;
					Destroy(mats[1].mainTexture);
					Destroy(mats[0].mainTexture);
					GC.Collect();
					
					mats [1].mainTexture = texture;
					mats [0].mainTexture = texture;
					
					
					gameObject.transform.GetChild (0).GetComponent<MeshRenderer> ().sharedMaterials = mats;
					
					Destroy(gameObject.transform.GetChild (1).GetComponent<MeshRenderer> ().sharedMaterial.mainTexture);
					gameObject.transform.GetChild (1).GetComponent<MeshRenderer> ().sharedMaterial.mainTexture = texture;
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
					
					Texture2D texture = new Texture2D (1024, 1024);
					
					www.LoadImageIntoTexture (texture);
					www.Dispose();
					GC.Collect();
					
					Material[] mats = gameObject.transform.GetChild (0).GetComponent<MeshRenderer> ().sharedMaterials;
					Destroy(mats[0].mainTexture);
					
					Destroy(mats[1].mainTexture);
					GC.Collect();
					
					mats [0].mainTexture = texture;
					
					mats [1].mainTexture = texture;
					
					gameObject.transform.GetChild (0).GetComponent<MeshRenderer> ().sharedMaterials = mats;

				    Destroy(gameObject.transform.GetChild (1).GetComponent<MeshRenderer> ().sharedMaterial.mainTexture);
					gameObject.transform.GetChild (1).GetComponent<MeshRenderer> ().sharedMaterial.mainTexture = texture;
					GC.Collect();
					
				}
				
			}
		}
		// Runs whether or not the file was found; a decrypted value that is not a whole number
		// makes int.Parse throw.
		NetworkManager.Instance.MaterialSelect = int.Parse (str);
		
		AlreadyLoaded = true;
		Panel.SetActive(false);
		
		Changecolorbosster (NetworkManager.Instance.MaterialSelect);
		
	}

	/// <summary>
	/// While boost is held, the small trails stop and the big ones play; BoostUp reverses this.
	/// </summary>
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

	/// <summary>
	/// selectedMaterial indexes the parent's BoosterColors array directly, so that array needs more
	/// entries than the highest texture number passed here.
	/// </summary>
	public void Changecolorbosster(int selectedMaterial)
	{
		for (int i = 0; i < smallBoostParical.Length; i++) 
		{
			smallBoostParical [i].startColor = transform.parent.GetComponent<BoosterColors>().Boostercolors[selectedMaterial];
		}
		
		for (int j = 0; j < BigBosstparticle.Length; j++) 
		{
			BigBosstparticle [j].startColor = transform.parent.GetComponent<BoosterColors>().Boostercolors[selectedMaterial];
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
