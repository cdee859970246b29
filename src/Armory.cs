/*
 * Drives the weapon and sight pages of the armory. SelectedWeapon and SelectedSight look up SKUs
 * in List, push names and stats into the WeaponStatsController, and refresh the unlock buttons and
 * per-weapon model state through IsWeaponUnlocked and IsSightUnlocked. A sight's purchase key is
 * the weapon SKU with the sight SKU appended, so sight ownership is per weapon. Purchases go
 * through IAPManager, and ownership is read back from DBManager right after. Achievement checks
 * run after each weapon check and whenever SocialController raises onAuth while the component is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using SIS;

[RequireComponent(typeof(WeaponSelector))]
[RequireComponent(typeof(WeaponStatsController))]
public class Armory : MonoBehaviour
{
	public bool clear;

	WeaponSelector models;
	WeaponStatsController stats;

	public GameObject sightUI;
	public GameObject camoUI;

	[HideInInspector] public string currentSelectedWeaponSKU;
	[HideInInspector] public int currentSelectedWeaponIndex;
	[HideInInspector] public string currentSelectedSightSKU;

	[Space(10f)]
	public LoadoutModelController[] weaponModelControllers;
	
	[Space(10f)]
	public GameObject unlockButton;
	public Text unlockTitleText;
	public Text unlockPriceText;

	[Space(10f)]
	public GameObject unlockSightButton;
	public Text unlockSightTitleText;
	public Text unlockSightPriceText;

	void Awake()
	{
		models = GetComponent<WeaponSelector>();
		stats = GetComponent<WeaponStatsController>();

		if (clear)
		{
			DBManager.ClearAll();
		}
	}

	void Start()
	{
		if (!DBManager.isPurchased("WEAPON_MELEE_01"))
			IAPManager.PurchaseProduct("WEAPON_MELEE_01");

		CheckSightOnClose();
	}

	void OnEnable()
	{
		SocialController.onAuth += IsAllUnlocked;
	}

	void OnDisable()
	{
		SocialController.onAuth -= IsAllUnlocked;
	}

	public void SelectedWeapon(int index)
	{
		string sku = List.weaponSKUs[index];

		currentSelectedWeaponSKU = sku;
		
		stats.Name = Inventory.ReturnName(sku);
		stats.Damage = Inventory.ReturnStat(sku, "damage");
		stats.Rpm = Inventory.ReturnStat(sku, "rpm");
		stats.Capacity = Inventory.ReturnStat(sku, "capacity");
		stats.Spread = Inventory.ReturnStat(sku, "spread");

		if (sku.Contains("MELEE"))
		{
			sightUI.SetActive(false);
			camoUI.SetActive(false);
		}
		else
		{
			sightUI.SetActive(true);
			camoUI.SetActive(true);
		}

		IsWeaponUnlocked(sku);
		// The first sight SKU stands for no sight, so it never shows an unlock button; any other
		// sight is checked again against the newly chosen weapon.
		if (currentSelectedSightSKU != List.sightSKUs[0])
			IsSightUnlocked(currentSelectedWeaponSKU + currentSelectedSightSKU);
		else
			unlockSightButton.SetActive(false);
	}

	public void SelectedSight(int index)
	{
		string sku = List.sightSKUs[index];
		
		currentSelectedSightSKU = sku;
		
		stats.SightName = Inventory.ReturnName(sku);
		stats.Zoom = Inventory.ReturnStat(sku, "zoom");

		if (index > 0)
			IsSightUnlocked(currentSelectedWeaponSKU + currentSelectedSightSKU);
		else
			unlockSightButton.SetActive(false);
	}

	public void UnlockWeapon()
	{
		// Until the pistol SKU is owned, a purchase of any other weapon is refused and the
		// selector jumps back to weapon 0.
		if (!DBManager.isPurchased("WEAPON_PISTOL_01") && currentSelectedWeaponSKU != "WEAPON_PISTOL_01")
		{
			IAPMessage.current.ShowIAPMessage("You need to unlock the Niner before purchasing other weapons!");
			models.SpecificWeapon(0);
			return;
		}

		IAPManager.PurchaseProduct(currentSelectedWeaponSKU);
		IsWeaponUnlocked(currentSelectedWeaponSKU);
	}

	public void IsWeaponUnlocked(string sku)
	{
		bool enabled = DBManager.isPurchased(sku);
		// The SKU must be in List.weaponSKUs; IndexOf returns -1 for one that is not, and the
		// array access then throws.
		weaponModelControllers[System.Array.IndexOf(List.weaponSKUs, sku)].UpdateUnlockState(enabled);

		unlockButton.SetActive(!enabled);
		if (!enabled)
		{
			IAPObject _iap = IAPManager.GetIAPObject(sku);

			unlockPriceText.text = _iap.virtualPrice[0].amount.ToString();

			unlockTitleText.text = _iap.title;
			
			// A locked weapon gets its saved camo index set back to 0.
			UPlayerPrefs.SetInt(currentSelectedWeaponSKU + "_CAMO", 0);
		}

		IsAllUnlocked();
	}

	void IsAllUnlocked()
	{
		for (int i = 0; i < List.weaponSKUs.Length; i++)
		{
			// The loop returns at the first unowned weapon, so reaching index 5 means weapons 0 to
			// 4 are owned, which grants the enthusiast achievement. Gunslinger is reached only
			// when every weapon is owned.
			if (i >= 5)
				SocialController.current.UnlockAchievement(SocialController.current.ach_gunenthusiast);

			if (!DBManager.isPurchased(List.weaponSKUs[i]))
				return;
		}

		SocialController.current.UnlockAchievement(SocialController.current.ach_gunslinger);
	}

	public void UnlockSight()
	{
		if (!DBManager.isPurchased(currentSelectedWeaponSKU))
			return;

		string sightSku = currentSelectedWeaponSKU + currentSelectedSightSKU;
		IAPManager.PurchaseProduct(sightSku);

		IsSightUnlocked(sightSku);
	}

	public void IsSightUnlocked(string sku)
	{
		bool enabled = DBManager.isPurchased(sku);
		
		weaponModelControllers[System.Array.IndexOf(List.weaponSKUs, currentSelectedWeaponSKU)].UpdateSightUnlockState(enabled);
		
		unlockSightButton.SetActive(!enabled);
		if (!enabled)
		{
			IAPObject _iap = IAPManager.GetIAPObject(sku);

			// A weapon and sight pair may have no IAP entry; in that case the button stays shown,
			// but its texts are not updated.
			if (_iap == null)
				return;

			unlockSightPriceText.text = _iap.virtualPrice[0].amount.ToString();
			
			unlockSightTitleText.text = _iap.title;
		}
	}

	/// <summary>
	/// This runs at Start and when the menu closes. If the current weapon and sight key is not
	/// owned, the selector goes back to sight 0, so an unowned sight is not kept selected.
	/// </summary>
	public void CheckSightOnClose()
	{
		if (string.IsNullOrEmpty(currentSelectedWeaponSKU) || string.IsNullOrEmpty(currentSelectedSightSKU))
			return;

		bool enabled = DBManager.isPurchased(currentSelectedWeaponSKU + currentSelectedSightSKU);
		
		if (!enabled)
		{
			models.ChangeSightSpecific(0);
		}
	}
}
