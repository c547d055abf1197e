/*
 * Shows one texture button at a time for the chosen car, with its price. OnEnable sets the car's
 * range of five texture numbers and starts on the saved choice, and ChangeCarTexture steps through
 * that range. ButtonUpdate shows the matching button and prices it unless it is owned or is the
 * car's first texture. It also hides the second child of owned and first-texture buttons.
 */
using ObvaTro;
using UnityEngine;
using UnityEngine.UI;

public class TextureButtonMenu : MonoBehaviour
{
	public GameObject[] Buttons;
	/// <summary>
	/// true steps to the next texture and false to the previous; at either end of the range the
	/// call does nothing.
	/// </summary>
	public void ChangeCarTexture(bool b)
	{
		if (b) 
		{
			if(num < maxCartexture) 
			{
				num ++;

				ButtonUpdate(num);
			}
			
		} 
		else 
		{
			if(num > minCartexture) 
			{
				num --;
				
				ButtonUpdate(num);
			}
			
		}
		
	}
	
	public int num;
	
	public int minCartexture = 0;
	
	public int maxCartexture = 0;
	
	public Text Money;

	private void OnEnable()
	{
		int Selected = NetworkManager.Instance.tmpSelectedCar;
		
	
		// Car n covers textures 5n + 1 to 5n + 5, so car 3 gives 16 to 20.
		if (Selected == 0) {
			minCartexture = 1;
			maxCartexture = 5;
		} else if (Selected == 1) {
			minCartexture = 6;
			maxCartexture = 10;
		} else if (Selected == 2) {
			minCartexture = 11;
			maxCartexture = 15;
		} else if (Selected == 3) {
			minCartexture = 16;
			maxCartexture = 20;
		} else if (Selected == 4) {
			minCartexture = 21;
			maxCartexture = 25;
		} else if (Selected == 5) {
			minCartexture = 26;
			maxCartexture = 30;
		} else if (Selected == 6) {
			minCartexture = 31;
			maxCartexture = 35;
		} else if (Selected == 7) {
			minCartexture = 36;
			maxCartexture = 40;
		} else if (Selected == 8) {
			minCartexture = 41;
			maxCartexture = 45;
		}
		
		
		string previosVal = PlayerPrefs.GetString("Car"+(Selected+1)+"LastSelectedMaterial");


		// TextureBuy.SetData seeds this key with the car's first texture, so an empty key means it
		// has not run; the fallback of 1 below applies whatever the car.
		if(string.IsNullOrEmpty(previosVal))
		{
			num = 0;
		}
		else
		{
			num = int.Parse(AesEncryptor.Decrypt(previosVal));
			
		}
		
		
		if (num == 0)
		{
			num = 1;
		}
		
		ButtonUpdate (num);
	}
	

	public void ButtonUpdate(int numy)
	{
		// k counts owned entries checked before a match and is never reset, so it equals the array
		// length only when no entry matches. With owned 1 and 7, button 7 stops k at 1 and shows
		// no price.
		int k = 0;

		for (int i =0;i<Buttons.Length;i++)
		{
			if(Buttons[i].gameObject.name==numy.ToString())
			{
				Buttons[i].SetActive(true);

				for(int j =0;j<TextureBuy.Instance.TextureSplitArray.Length;j++)
				{
					if(TextureBuy.Instance.TextureSplitArray[j] == Buttons[i].gameObject.name)
					{
						Money.text = "";
						break;
					}

					k++;
				}

				if(k==TextureBuy.Instance.TextureSplitArray.Length)
				{
					if(Buttons[i].gameObject.name=="1" || Buttons[i].gameObject.name=="6" || Buttons[i].gameObject.name=="11"
					   || Buttons[i].gameObject.name=="16" || Buttons[i].gameObject.name=="21"|| Buttons[i].gameObject.name=="26"|| Buttons[i].gameObject.name=="31"
					   || Buttons[i].gameObject.name=="36" || Buttons[i].gameObject.name=="41")
					{
						Money.text = "";
					}

					else
					{
						// Prices are stored by texture number minus one, so button 8 reads
						// CarTexturePrice[7].
						Money.text = "$ "+NetworkManager.Instance.CarTexturePrice[int.Parse(Buttons[i].gameObject.name)-1];
					}
				}

				for (int a = 0; a < TextureBuy.Instance.TextureSplitArray.Length; a++)
				{
					if(Buttons[i].gameObject.name == TextureBuy.Instance.TextureSplitArray[a])
					{			
						
						Buttons[i].transform.GetChild(1).gameObject.SetActive(false);
					
						break;
					}
				}
                
			}
			else
			{
				Buttons[i].SetActive(false);
			}

			// Runs for every button, shown or not, so first textures never show their second
			// child.
			if(Buttons[i].gameObject.name=="1" || Buttons[i].gameObject.name=="6" || Buttons[i].gameObject.name=="11"
			   || Buttons[i].gameObject.name=="16" || Buttons[i].gameObject.name=="21"|| Buttons[i].gameObject.name=="26"|| Buttons[i].gameObject.name=="31"
			   || Buttons[i].gameObject.name=="36" || Buttons[i].gameObject.name=="41")
			{
				Buttons[i].transform.GetChild(1).gameObject.SetActive(false);
			}
		}

		NetworkManager.Instance.OnOffCarSelection (false);
	}
}
