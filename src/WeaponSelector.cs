/*
 * Runs the armory weapon carousel: each child of weaponParent is a weapon that eases toward a
 * target, left of centre for earlier weapons, centre for the selected one and right for later
 * ones. Next, Last and SpecificWeapon move the selected index, and ChangedSelection recomputes
 * targets, informs Armory and ArmoryCamoController, highlights the matching selection bar and
 * restores that weapon's saved sight. Inputs.MouseX and MouseY spin the selected weapon. Sight
 * choices are stored per weapon SKU in UPlayerPrefs and raise onChangedSight.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using System.Collections;

[RequireComponent(typeof(Armory))]
[RequireComponent(typeof(ArmoryCamoController))]

public class WeaponSelector : MonoBehaviour {

	protected Armory armory;
	protected ArmoryCamoController camoController;

	public GameObject weaponParent;

	[Space(10)]
	public Image[] selectionBars;
	public Color selectedColor;
	public Color deselectedColor;

	[Space(10)]
	public Image sightIcon;
	public Sprite[] sightIcons;

	protected Transform selectedWeapon;

	protected int browseWeaponIndex;

	protected int selectedWeaponIndex;
	protected int selectedSight;

	/// <summary>
	/// weapons and weaponPositions share indexes in child order, and selectionBars and
	/// List.weaponSKUs are indexed by the same weapon index.
	/// </summary>
	protected List<Transform> weapons = new List<Transform>();

	protected List<Vector3> weaponPositions = new List<Vector3>();

	/// <summary>
	/// Targets one unit left, at centre and one unit right; the rest of the class changes only
	/// these targets, and FixedUpdate moves the weapons toward them.
	/// </summary>
	protected Vector3 lastPos 		= new Vector3(-1,0,0);
	protected Vector3 selectedPos 	= new Vector3(0,0,0);
	protected Vector3 nextPos 		= new Vector3(1,0,0);

	protected float moveSpeed = 5f;
	protected float rotationSpeed = 15f;	
	protected float bounceTime = 0.03f;

	protected float browseSpeed = 0.06f;

	protected int sightsAmount = 4;

	public delegate void ChangedSight ();
	public static event ChangedSight onChangedSight;

	// Use this for initialization
	void Awake () {
		armory = GetComponent<Armory>();
		camoController = GetComponent<ArmoryCamoController>();

		foreach( Transform child in weaponParent.transform)
		{
			weapons.Add(child);
			// Every weapon starts with the right-hand target; Start then runs ChangedSelection to
			// bring weapon 0 to centre.
			weaponPositions.Add(nextPos);
		}
	}

	// Use this for initialization
	void Start () {
		// ChangedSelection restores weapon 0's saved sight, then ChangeSight(0) adds nothing but
		// clamps that sight to 0..3 and saves it.
		ChangedSelection();
		ChangeSight (0);
	}

	void FixedUpdate () {

		// Vertical input tilts about x and horizontal input turns about y, each scaled by 15 per
		// fixed step.
		float x = Inputs.MouseY * rotationSpeed;
		float y = -Inputs.MouseX * rotationSpeed;

		if( selectedWeapon != null )
		{
			selectedWeapon.Rotate (x, y, 0);
		}

		for( int i = 0; i < weapons.Count; i++ )
		{
			// Time.deltaTime inside FixedUpdate is the fixed step, so at the default 0.02 s each
			// step covers a tenth of the remaining distance.
			weapons[i].localPosition = Vector3.Lerp(weapons[i].localPosition, weaponPositions[i], Time.deltaTime * moveSpeed);
		}

	}

	/// <summary>
	/// Bounce at the list ends: Next on the last weapon sends it toward the left for 0.03 s, as if
	/// advancing, then back to centre; Last on the first weapon does the mirror move to the right.
	/// </summary>
	private IEnumerator End(bool last)
	{
		if (last) {
			weaponPositions [weaponPositions.Count - 1] = lastPos;
			yield return new WaitForSeconds (bounceTime);
			weaponPositions [weaponPositions.Count - 1] = selectedPos;
		} else {
			weaponPositions [0] = nextPos;
			yield return new WaitForSeconds (bounceTime);
			weaponPositions [0] = selectedPos;
		}
	}

	public void NextWeapon()
	{	
		if (selectedWeaponIndex >= weapons.Count - 1) {
			StartCoroutine(End(true));
			return;
		}

		// Runs while Armory was last told the outgoing weapon's index, before the selection moves.
		armory.CheckSightOnClose ();

		selectedWeaponIndex ++;

		ChangedSelection ();

	}
	
	public void LastWeapon()
	{
		if (selectedWeaponIndex <= 0) {
			StartCoroutine(End(false));
			return;
		}

		armory.CheckSightOnClose ();

		selectedWeaponIndex --;

		ChangedSelection ();
		
	}

	private void ChangedSelection()
	{
		for( int i = 0; i < weapons.Count; i++ )
		{
			if( i < selectedWeaponIndex )
			{
				weaponPositions[i] = lastPos;
			}
			else if( i == selectedWeaponIndex )
			{
				weaponPositions[i] = selectedPos;
			}
			else
			{
				weaponPositions[i] = nextPos;
			}
		}

		selectedWeapon = weapons [selectedWeaponIndex];

		armory.SelectedWeapon (selectedWeaponIndex);
		camoController.SelectedWeapon (selectedWeaponIndex);

		for( int i = 0; i < selectionBars.Length; i++ )
		{
			selectionBars[i].color = deselectedColor;
		}

		selectionBars [selectedWeaponIndex].color = selectedColor;

		// The saved sight key is the weapon's SKU plus "_SIGHT"; ChangeSightSpecific writes the
		// same value back and raises onChangedSight.
		int sight = UPlayerPrefs.GetInt (List.weaponSKUs [selectedWeaponIndex] + "_SIGHT");

		ChangeSightSpecific (sight);

	}

	public void SpecificWeapon( int index )
	{
		// Indexes at or beyond the weapon count are ignored.
		if (index >= weapons.Count) {
			return;
		}

		armory.CheckSightOnClose ();

		browseWeaponIndex = index;

		// Steps one weapon per 0.06 s so the carousel scrolls through the weapons in between;
		// moving from 0 to 3 takes three steps, about 0.18 s.
		StartCoroutine (BrowseWeapons ());

	}

	private IEnumerator BrowseWeapons() {

		if (browseWeaponIndex > selectedWeaponIndex) {
			while(selectedWeaponIndex < browseWeaponIndex) {
				selectedWeaponIndex ++;
				ChangedSelection ();
				yield return new WaitForSeconds(browseSpeed);
			}
		} else {
			while(selectedWeaponIndex > browseWeaponIndex) {
				selectedWeaponIndex --;
				ChangedSelection ();
				yield return new WaitForSeconds(browseSpeed);
			}
		}

	}

	/// <summary>
	/// i is a step, not an index: the result is clamped to 0..3, so +1 from sight 3 stays at 3 and
	/// -1 from 0 stays at 0.
	/// </summary>
	public void ChangeSight( int i )
	{
		selectedSight += i;

		if( selectedSight < 0 )
		{
			selectedSight = 0;
		}

		if( selectedSight > sightsAmount - 1 )
		{
			selectedSight = sightsAmount - 1;
		}
		
		armory.SelectedSight (selectedSight);

		SaveSightSelection (selectedSight);
		
		sightIcon.sprite = sightIcons[selectedSight];
	}

	/// <summary>
	/// The index is used as given, so it must lie within the range of sightIcons.
	/// </summary>
	public void ChangeSightSpecific(int index)
	{
		selectedSight = index;
		SaveSightSelection (selectedSight);
		armory.SelectedSight (selectedSight);
		sightIcon.sprite = sightIcons [selectedSight];
	}

	protected void SaveSightSelection( int index )
	{
		// Saves under the selected weapon's SKU, so selectedWeaponIndex must already point at the
		// weapon the sight belongs to.
		UPlayerPrefs.SetInt (List.weaponSKUs [selectedWeaponIndex] + "_SIGHT", index);

		if (onChangedSight != null) {
			onChangedSight ();
		}
	}

}
