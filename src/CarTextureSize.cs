/*
 * Holds expected file sizes by texture number; MaterialsOfCar does not apply loads smaller than
 * these.
 */
using UnityEngine;

public class CarTextureSize : MonoBehaviour {

	public static CarTextureSize Instance{ get; set;}
	 public long[] TextureSize;
}
