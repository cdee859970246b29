/*
 * Keeps a loadout weapon model in step with the saved choices for its weaponSKU. While enabled it
 * listens for sight and camo change events and rereads the stored values each time, swapping sight
 * objects and weapon materials. Lock state is pushed in from outside through the two Update
 * methods, which switch between the locked and unlocked materials.
 */
using UnityEngine;

public class LoadoutModelController : MonoBehaviour 
{
	public GameObject[] sights;

	[Space(10)]
	public Material lockedMat; 

	public Material unlockedMat;

	public MeshRenderer[] weaponMeshes;

	[Space(10)]
	public MeshRenderer[] sightMeshes;

	public string weaponSKU = string.Empty;

	public bool hasSights = true;


	private void OnEnable ()
	{
		WeaponSelector.onChangedSight += SightChanged;
		ArmoryCamoController.onCamoChanged += CamoChanged;
	}

	private void OnDisable ()
	{
		WeaponSelector.onChangedSight -= SightChanged;
		ArmoryCamoController.onCamoChanged -= CamoChanged;
	}

	protected void SightChanged ()
	{
		// cancel function if no sights
		if (!hasSights)
		{
			return;
		}

		for (int i = 0; i < sights.Length; i ++)
		{
			sights[i].SetActive(false);
		}

		// Stored value 0 means no sight. A value n shows sights[n - 1], so 2 turns on sights[1]
		// after all sights were hidden above.
		int val = UPlayerPrefs.GetInt(weaponSKU + "_SIGHT");
		if (val == 0)
		{
			return;
		}

		sights[val - 1].SetActive(true);
	}

	public void UpdateUnlockState (bool unlocked)
	{
		if (weaponMeshes.Length == 0)
		{
			return;
		}

		Material mat = null;
		if (unlocked)
		{
			mat = unlockedMat;
		} 
		else 
		{
			mat = lockedMat;
		}

		for (int i = 0; i < weaponMeshes.Length; i ++) 
		{
			// The loop stops at the first mesh whose name contains Bullets, so that mesh and every
			// mesh after it keep their material.
			if (weaponMeshes[i].gameObject.name.Contains("Bullets"))
			{
				return;
			}

			weaponMeshes[i].material = mat;
		}
	}

	public void UpdateSightUnlockState (bool unlocked)
	{
		Material mat = null;
		if (unlocked)
		{
			mat = unlockedMat;
		} 
		else 
		{
			mat = lockedMat;
		}

		for (int i = 0; i < sightMeshes.Length; i ++) 
		{
			sightMeshes[i].material = mat;
		}
	}

	protected void CamoChanged ()
	{
		// load the material
		Material mat = null;

		// Value 0, and any value outside 1 to 11, falls to the standard camo path.
		int val = UPlayerPrefs.GetInt(weaponSKU + "_CAMO");
		string matPath = string.Empty;
		switch (val)
		{
		default:
			matPath = List.camo_standard_path;
			break;

		case 1:
			matPath = List.camo_light_path;
			break;
		
		case 2:
			matPath = List.camo_firstsnow_path;
			break;

		case 3:
			matPath = List.camo_orange_path;
			break;

		case 4:
			matPath = List.camo_red_path;
			break;

		case 5:
			matPath = List.camo_blue_path;
			break;

		case 6:
			matPath = List.camo_stripeyblue_path;
			break;

		case 7:
			matPath = List.camo_honeycomb_path;
			break;

		case 8:
			matPath = List.camo_pixels_path;
			break;

		case 9:
			matPath = List.camo_sharp_path;
			break;

		case 10:
			matPath = List.camo_digital_path;
			break;

		case 11:
			matPath = List.camo_fade_path;
			break;
		}

		// The material is loaded by path from a Resources folder each time the event fires.
		mat = Resources.Load(matPath, typeof(Material)) as Material;

		for (int i = 0; i < weaponMeshes.Length; i ++) 
		{
			if (weaponMeshes[i].gameObject.name.Contains("Bullets"))
			{
				return;
			}

			weaponMeshes[i].material = mat;
		}
	}
}
