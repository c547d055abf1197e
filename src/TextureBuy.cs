/*
 * Keeps the list of owned texture numbers in TextureSplitArray for TextureButtonMenu, reached
 * through Instance set in Awake. For a logged-in player, Start uses the encrypted copy in
 * PlayerPrefs or asks the server. A purchase request is followed by a fresh fetch. Each successful
 * fetch is cached and passed to SetData, which gives every car without a saved choice its first
 * texture.
 */
using UnityEngine;
using System.Collections;
using System;
using ObvaTro;
using System.Collections.Generic;

public class TextureBuy : MonoBehaviour {

	public string s;

	public string[] TextureSplitArray;

	public static TextureBuy Instance{ get; set;}
	
	void Awake ()
	{
		Instance = this;
	}


	void Start ()
	{ 
		// An ID of 0, the default when unset, means no login, so the array keeps its inspector
		// value.
		if (PlayerPrefs.GetInt ("ID") == 0) 
		{
			Debug.Log ("Not Log in..!!");
			
		} 
		else
		{

			string path = PlayerPrefs.GetString("TextureData");

			if(!string.IsNullOrEmpty(path))
			{
				string newStr = AesEncryptor.Decrypt(path);

				print("Texture data s\t"+newStr);

				// A stored "1,6,8" yields {"1", "6", "8"}; entries are compared as strings, so
				// spaces around them would stop matches.
				TextureSplitArray = newStr.Split(',');
				SetData();
			}
			else
			{
				GetPurchaseTextureInfo();
			}
		}
		
	}

	public void PurchaseTextue (int num)
	{
		StartCoroutine (Done2(num));
	}

	IEnumerator Done2(int num)
	{

		// The reply is printed but not checked, and the owned list is fetched again whatever
		// happened.
		WWW www = new WWW ("http://game-backend.example/rocketleague/webservice/purchasetex.php?uid=" + PlayerPrefs.GetInt ("ID", 0)+ "&texstr=" + num);
		
		yield return www;
		
		print (www.text.ToString ());

		www.Dispose();
		GC.Collect();

		GetPurchaseTextureInfo ();
	}
	

	
	public void GetPurchaseTextureInfo()
	{
		StartCoroutine (Ok2());
	}
	
	IEnumerator Ok2()
	{
		WWW www = new WWW ("http://game-backend.example/rocketleague/webservice/showusertex.php?uid=" + PlayerPrefs.GetInt ("ID", 0));
		
		yield return www;

		// On failure the player is notified and the fetch starts again at once, with no limit on
		// attempts.
		if (!string.IsNullOrEmpty (www.error)) 
		{
			NetworkManager.Instance.GenerateNotification ("Check your Connection..Error While Loading Gamedata!", 2, Color.red,1);
			
			www.Dispose();
			GC.Collect();

			GetPurchaseTextureInfo ();
		}
		else 
		{
			s = www.text.ToString ();

			// The reply is stored encrypted and then read back and decrypted, so the array comes
			// from the cached copy.
			PlayerPrefs.SetString("TextureData",AesEncryptor.Encrypt(s));

			string s5 = PlayerPrefs.GetString("TextureData");

			s = AesEncryptor.Decrypt(s5);

			TextureSplitArray= s.Split (',');
		
			SetData();


			print (www.text.ToString ());

			www.Dispose();
			GC.Collect();
		}


	}

	public void SetData()
	{


		// Covers cars 1 to 9; a key that is empty or decrypts to 0 gets the car's first texture,
		// 5i + 1, stored encrypted.
		for (int i = 0; i <= 8; i++) 
		{
			string previosVal = PlayerPrefs.GetString("Car"+(i+1)+"LastSelectedMaterial");
			string str=string.Empty;
			if (string.IsNullOrEmpty(previosVal))
			{
				str="0";
			}
			else
			{
				str=AesEncryptor.Decrypt(previosVal).ToString();
				
			}

			if(str=="0")
			{
				if(i==0)
				{
					PlayerPrefs.SetString("Car"+(i+1)+"LastSelectedMaterial",AesEncryptor.Encrypt("1"));
				}
				
				else if(i==1)
				{
					PlayerPrefs.SetString("Car"+(i+1)+"LastSelectedMaterial",AesEncryptor.Encrypt("6"));
				}
				
				else if(i==2)
				{
					PlayerPrefs.SetString("Car"+(i+1)+"LastSelectedMaterial",AesEncryptor.Encrypt("11"));
				}
				
				else if(i==3)
				{
					PlayerPrefs.SetString("Car"+(i+1)+"LastSelectedMaterial",AesEncryptor.Encrypt("16"));
				}
				
				else if(i==4)
				{
					PlayerPrefs.SetString("Car"+(i+1)+"LastSelectedMaterial",AesEncryptor.Encrypt("21"));
				}
				
				else if(i==5)
				{
					PlayerPrefs.SetString("Car"+(i+1)+"LastSelectedMaterial",AesEncryptor.Encrypt("26"));
				}
				
				else if(i==6)
				{
					PlayerPrefs.SetString("Car"+(i+1)+"LastSelectedMaterial",AesEncryptor.Encrypt("31"));
				}
				
				else if(i==7)
				{
					PlayerPrefs.SetString("Car"+(i+1)+"LastSelectedMaterial",AesEncryptor.Encrypt("36"));
				}
				
				else if(i==8)
				{
					PlayerPrefs.SetString("Car"+(i+1)+"LastSelectedMaterial",AesEncryptor.Encrypt("41"));
				}
				
			}
			
			
		}
		
	}
}
