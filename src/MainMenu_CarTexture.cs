/*
 * Reads test1.png, test2.png and onward from the persistent data folder into CarTexture, calling
 * itself for each next number until a file is missing.
 */
using UnityEngine;
using System.IO;
public class MainMenu_CarTexture : MonoBehaviour {

	public Texture[] CarTexture;
	
	public int imgNum;
	void OnEnable()
	{
		Load ();
	}
	
	void Load()
	{
		
		print ("Image Number\t" + imgNum);
		
		if (File.Exists (Application.persistentDataPath + "/test" + imgNum + ".png")) 
		{
			print ("Load From the Device....sadsds");
			
			byte[] myImageData = File.ReadAllBytes (Application.persistentDataPath + "/test" + imgNum + ".png");
			Texture2D tex = new Texture2D (8, 8);
			tex.LoadImage (myImageData);
			
			// imgNum must be at least 1 here; it is never reset, so a later enable resumes from
			// the first missing number.
			CarTexture [imgNum - 1] = tex;
			
			imgNum++;
			
			
			Load ();
		}
	}
}
