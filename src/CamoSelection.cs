/*
 * Holds the UI references for one camo slot, and Index selects its entry in List.camoSKUs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CamoSelection : MonoBehaviour 
{
	public int Index;
	public Text Name;
	public Text Price;
	public Image Icon;
	public Image Coins;
	public GameObject Locked;
}
