/*
 * Fills a store button's texts and icon from the IAPManager entry for one product id, and starts
 * that product's purchase when the button is clicked. Start picks the id and savings label,
 * registers Purchase on the required Button, then runs SetIAPInfo once. Each UI field is optional
 * and is skipped when unassigned.
 */
using UnityEngine;
using UnityEngine.UI;
using SIS;

[RequireComponent(typeof(Button))]
public class IAPItem : MonoBehaviour 
{
	protected Button thisButton;
	protected string itemId;
	protected string savingsAmount;

	[Tooltip("The title for this IAP, can be null")]
	[Space(10)]
	public Text titleText;

	[Tooltip("The description for this IAP, can be null")]
	public Text descText;

	[Tooltip("The price for this IAP, can be null")]
	public Text priceText;

	[Tooltip("The icon for this IAP, can be null")]
	public Image iconImage;

	[Tooltip("The savings text for this IAP, can be null")]
	public Text savingsText;

	// information
	protected string title;
	protected string description;
	protected string price;
	protected Sprite icon;

	[Space(10)]
	public string itemIdAndroid = "ItemId";

	public string itemIdIOS = "ItemId";

	[Space(5)]
	public string savingsAmountAndroid = "-10%";

	public string savingsAmountIOS = "-10%";


	private void Start ()
	{
		// Only the Android id and savings fields are read here.
		itemId = itemIdAndroid;
		savingsAmount = savingsAmountAndroid;

		thisButton = GetComponent<Button>();
		thisButton.onClick.AddListener(Purchase);

		if (string.IsNullOrEmpty(itemId)) 
		{
			Debug.LogWarning("itemId is null or empty!");
		}

		SetIAPInfo();
	}

	private void SetIAPInfo ()
	{
		// get the IAPObj
		IAPObject iapObj = IAPManager.GetIAPObject(itemId);
		if (iapObj == null) 
		{
			Debug.LogWarning("iap object is null: " + itemId);
			return;
		}

		// determine the the product information
		price = iapObj.realPrice;
		title = iapObj.title;
		string desc = iapObj.description;
		// fix the \n
		desc = desc.Replace("\\n", "\n");
		icon = iapObj.icon;

		// update ui
		if (titleText != null) 
		{
			titleText.text = title;
		}

		if (descText != null) 
		{
			descText.text = desc;
		}

		if (priceText != null) 
		{
			priceText.text = price;
		}

		if (icon != null && iconImage != null) 
		{
			iconImage.sprite = icon;
		}

		// determine if there is a savings
		if (savingsText != null && !string.IsNullOrEmpty(savingsAmount)) 
		{
			savingsText.text = savingsAmount;
		}
		else if (savingsText != null)
		{
			savingsText.gameObject.SetActive(false);
		}
	}

	protected void Purchase() 
	{
		// Guards against clicks when no id was configured, so nothing is sent to IAPManager.
		if (string.IsNullOrEmpty(itemId)) 
		{
			Debug.LogWarning("itemId is null or empty!");
			return;
		}

		IAPManager.PurchaseProduct(itemId);
	}
}
