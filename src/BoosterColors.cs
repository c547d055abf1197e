/*
 * Holds the booster colors that MainMenuMaterialofcar reads from its parent object, indexed by
 * texture number.
 */
using UnityEngine;

public class BoosterColors : MonoBehaviour {

	public Color[] Boostercolors;
}
