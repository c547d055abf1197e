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
			
			int teamNumber = int.Parse (GameManager.Instance.splitArray[1].ToString());

			int Selectedd = 0;

			if(teamNumber==0)
				Selectedd = Selected - 1;

			else if(teamNumber==1)
				Selectedd = Selected - 6;

			else if(teamNumber==2)
				Selectedd = Selected - 11;

			else if(teamNumber==3)
				Selectedd = Selected - 16;

			else if(teamNumber==4)
				Selectedd = Selected - 21;

			else if(teamNumber==5)
				Selectedd = Selected - 26;

			else if(teamNumber==6)
				Selectedd = Selected - 31;

			else if(teamNumber==7)
				Selectedd = Selected - 36;

			else if(teamNumber==8)
				Selectedd = Selected - 41;
			
			GetComponent<PhotonView>().RPC("Materialchange", PhotonTargets.All,Selected,Selectedd);
			GC.Collect ();
			
		}
	}
	
	[PunRPC]
	void Materialchange(int num,int k)
	{
		StartCoroutine (ChangeTexture (num,k));
	}
	
	IEnumerator ChangeTexture(int num,int k)
	{
		if (System.IO.File.Exists(Application.persistentDataPath + "/Car"+ num +".jpg")) 
		{
			
			WWW www = new WWW ("file:///" + Application.persistentDataPath + "/Car" + num + ".jpg");

			yield return www;

			if (www.size >= FindObjectOfType<CarTextureSize> ().GetComponent<CarTextureSize> ().TextureSize [num])
			{
				if (www.isDone) 
				{
				
					Texture2D Textures = new Texture2D (1024, 1024);
					www.LoadImageIntoTexture (Textures);
					www.Dispose();
					GC.Collect();
					Destroy (loadedTexture);
					loadedTexture = Textures;
					
					Material[] mats = CarBodyRender.materials;
					
					mats [0].mainTexture = Textures;
					mats [1].mainTexture = Textures;
					
					CarBodyRender.materials = mats;
					
					Material mat =  Wheels[0].material;
					mat.mainTexture = Textures;
					
					for (int i = 0; i < Wheels.Length; i++) 
					{
						Wheels [i].material = mat;
					}
					
					if (k >= 0 & k < 5) 
					{
						for (int j = 0; j < Partical.Length; j++) 
						{
							Partical [j].startColor = BoosterColor [k];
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
				if (!retried)
				{
					retried = true;
					Ch();
				}
			}
			
		}
	}
}
