/*
 * Manages the camo panel for the selected weapon. Each frame the panel slides between hiddenPos
 * and visiblePos. SelectedWeapon reads the weapon's saved camo index from UPlayerPrefs under the
 * SKU plus _CAMO. SelectCamo either applies an owned camo, saving it and raising onCamoChanged, or
 * starts a purchase. UpdateCamoUI refreshes each CamoSelection's name, icon, price and lock
 * overlay, and runs again after any non-consumable purchase.
 */
using UnityEngine;
using SIS;

[RequireComponent(typeof(WeaponStatsController))]
public class ArmoryCamoController : MonoBehaviour
{
	#region Event Requests
	public delegate void CamoChanged();
	public static event CamoChanged onCamoChanged;
	#endregion

	WeaponStatsController stats;
	
	public RectTransform camoUI;
	public Vector2 hiddenPos;
	public Vector2 visiblePos;
	Vector2 targetPos;
	public float speed;

	bool open = false;

	[HideInInspector] public string currentSelectedWeaponSKU;
	[HideInInspector] public int currentSelectedWeaponIndex;
	[HideInInspector] public string currentSelectedCamo;

	[Space(10f)]
	public CamoSelection[] camoSelections;

	void Awake()
	{
		stats = GetComponent<WeaponStatsController>();
	}

	void OnEnable()
	{
		IAPListener.onNonConsubablePurchased += UpdateCamoUI;
	}

	void OnDisable()
	{
		IAPListener.onNonConsubablePurchased -= UpdateCamoUI;
	}

	void Start()
	{
		open = false;

		if (onCamoChanged != null) onCamoChanged();
		UpdateCamoUI();
	}

	void Update()
	{
		if (open)
			targetPos = visiblePos;
		else
			targetPos = hiddenPos;

		// Lerp by deltaTime times speed covers a fixed share of the remaining distance each frame,
		// so the panel eases out and slows near its target.
		camoUI.localPosition = Vector2.Lerp(camoUI.localPosition, targetPos, Time.deltaTime * speed);
	}

	public void ShowHideCamoUI(bool show)
	{
		if (!DBManager.isPurchased(currentSelectedWeaponSKU) && show)
			return;

		// An argument of false always closes the panel, while true toggles it, so pressing open
		// twice closes it. Opening is refused while the weapon is unowned.
		if (open && show || !show)
			open = false;
		else
			open = true;
	}

	public void SelectedWeapon(int index)
	{
		ShowHideCamoUI(false);

		currentSelectedWeaponIndex = index;
		currentSelectedWeaponSKU = List.weaponSKUs[index];

		int currentCamo = UPlayerPrefs.GetInt(currentSelectedWeaponSKU + "_CAMO");

		SelectCamo(currentCamo);
	}

	public void SelectCamo(int index)
	{
		currentSelectedCamo = List.camoSKUs[index];

		if (DBManager.isPurchased(currentSelectedCamo))
		{
			UPlayerPrefs.SetInt(currentSelectedWeaponSKU + "_CAMO", index);

			if (onCamoChanged != null)
				onCamoChanged();

			ShowHideCamoUI(false);

			IAPObject iap = IAPManager.GetIAPObject(currentSelectedCamo);

			stats.CamoName = iap.title;
			stats.CamoIcon = iap.icon;
		}
		else
		{
			// An unowned camo is neither saved nor applied here; the purchase listener only
			// refreshes the slot UI, so the camo has to be picked again once it is bought.
			IAPManager.PurchaseProduct(currentSelectedCamo);
		}
	}

	public void UpdateCamoUI()
	{
		for (int i = 0; i < camoSelections.Length; i++)
		{
			// Each slot's own Index picks its SKU, so the slot order in camoSelections need not
			// follow List.camoSKUs.
			string _sku = List.camoSKUs[camoSelections[i].Index];
			IAPObject iap = IAPManager.GetIAPObject(_sku);

			camoSelections[i].Name.text = iap.title;
			camoSelections[i].Icon.sprite = iap.icon;

			if (!DBManager.isPurchased(_sku))
			{
				if (iap.isVirtual)
				{
					camoSelections[i].Price.text = iap.virtualPrice[0].amount.ToString();
					camoSelections[i].Coins.enabled = true;
					// A virtual price shows the coin icon and moves the text 35 units left to make
					// room for it; a real price is centred and the icon is hidden.
					camoSelections[i].Price.rectTransform.localPosition = new Vector2(-35f, 50f);
				}
				else
				{
					camoSelections[i].Price.text = iap.realPrice;
					camoSelections[i].Coins.enabled = false;
					camoSelections[i].Price.rectTransform.localPosition = new Vector2(0f, 50f);
				}
				camoSelections[i].Locked.SetActive(true);
			}
			else
			{
				camoSelections[i].Locked.SetActive(false);
			}
		}
	}
}
