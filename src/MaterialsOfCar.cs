/*
 * Applies the owner's chosen texture and booster color to a networked car. On enable, the client
 * that owns the PhotonView reads the chosen texture number, works out its place among the car's
 * five textures and sends both by RPC to every client. Each client then loads that image from disk
 * onto the body and wheels and colors the booster particles.
 */
using System;
using System.Collections;
using UnityEngine;

public class MaterialsOfCar : MonoBehaviour
{ 
	public Color[] BoosterColor;
	
	public ParticleSystem[] Partical; 
	
	public MeshRenderer CarBodyRender;
	
	public MeshRenderer[] Wheels;

	// The texture of the last load, destroyed when a newer one takes its place.
	Texture2D loadedTexture;
	// A file below its size does not grow, so it is asked for again once only.
	bool retried;


	void OnEnable()
	{
		GC.Collect ();
		Ch();
	}
	public void Ch()
	{
		if(GetComponent<PhotonView>().isMine)
		{
			Change();
		}
	}
	public void Change()
	{
		if(GetComponent<PhotonView>().isMine)
		{
			int Selected = int.Parse(PhotonNetwork.player.SelectedTextureOfTheCar);
			
			int carNumber = int.Parse (GameManager.Instance.splitArray[1]);

			// The car's textures start at 5 × carNumber + 1, so car 2 with texture 13 gives place
			// 2; an unknown carNumber leaves place at 0.
			int placeInCar = 0;

			if(carNumber==0)
				placeInCar = Selected - 1;

			else if(carNumber==1)
				placeInCar = Selected - 6;

			else if(carNumber==2)
				placeInCar = Selected - 11;

			else if(carNumber==3)
				placeInCar = Selected - 16;

			else if(carNumber==4)
				placeInCar = Selected - 21;

			else if(carNumber==5)
				placeInCar = Selected - 26;

			else if(carNumber==6)
				placeInCar = Selected - 31;

			else if(carNumber==7)
				placeInCar = Selected - 36;

			else if(carNumber==8)
				placeInCar = Selected - 41;
			
			GetComponent<PhotonView>().RPC("Materialchange", PhotonTargets.All,Selected,placeInCar);
			GC.Collect ();
			
		}
	}
	
	[PunRPC]
	void Materialchange(int num,int place)
	{
		StartCoroutine (ChangeTexture (num,place));
	}
	
	IEnumerator ChangeTexture(int num,int place)
	{
		if (System.IO.File.Exists(Application.persistentDataPath + "/Car"+ num +".jpg")) 
		{
			
			WWW www = new WWW ("file:///" + Application.persistentDataPath + "/Car" + num + ".jpg");

			yield return www;

			// A file smaller than its entry in TextureSize is not applied.
			if (www.size >= FindObjectOfType<CarTextureSize> ().TextureSize [num])
			{
				if (www.isDone) 
				{
				
					Texture2D texture = new Texture2D (1024, 1024);
					www.LoadImageIntoTexture (texture);
					www.Dispose();
					GC.Collect();
					Destroy (loadedTexture);
					loadedTexture = texture;
					
					// Renderer.materials returns per-renderer copies, so only this car changes;
					// all wheels then share the one copy taken from the first wheel.
					Material[] mats = CarBodyRender.materials;
					
					mats [0].mainTexture = texture;
					mats [1].mainTexture = texture;
					
					CarBodyRender.materials = mats;
					
					Material mat =  Wheels[0].material;
					mat.mainTexture = texture;
					
					for (int i = 0; i < Wheels.Length; i++) 
					{
						Wheels [i].material = mat;
					}
					
					// Places outside 0 to 4 fall back to the first booster color.
					if (place >= 0 & place < 5) 
					{
						for (int j = 0; j < Partical.Length; j++) 
						{
							Partical [j].startColor = BoosterColor [place];
						}
					} 
					else 
					{
						for (int j = 0; j < Partical.Length; j++) 
						{
							Partical [j].startColor = BoosterColor [0];
						}
					}

					GC.Collect();
				}
			} 
			else
			{
				www.Dispose();
				// The retry goes through Ch, so only the owner resends, and it sends the RPC to
				// every client again; retried is never cleared.
				if (!retried)
				{
					retried = true;
					Ch();
				}
			}
			
		}
	}
}
