/*
 * On enable, shows only the texture menu at the selected car's index and enables its
 * TextureButtonMenu; the rest are hidden and disabled, and an index out of range hides them all.
 */
using UnityEngine;

public class SelectedCar : MonoBehaviour {

	public GameObject[] CarTextureMenus;
	private void OnEnable()
	{
		for(int i =0;i<CarTextureMenus.Length;i++)
		{
			if(i==NetworkManager.Instance.tmpSelectedCar)
			{
				CarTextureMenus[i].SetActive(true);

				CarTextureMenus[i].GetComponent<TextureButtonMenu>().enabled = true;
			}
			else
			{
				CarTextureMenus[i].SetActive(false);

				CarTextureMenus[i].GetComponent<TextureButtonMenu>().enabled = false;
			}
		}
		
		
	}
}
