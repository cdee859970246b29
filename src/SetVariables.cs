/*
 * Fills a shop entry's name and points price from Inventory for its sku at start; for unlockable
 * entries it also disables the attached Button, greys both texts and shows the lock icon unless
 * DBManager reports the sku as purchased.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using SIS;

public class SetVariables : MonoBehaviour {

    public Text priceText;
    public Text nameText;
    public string sku;
    public bool isUnlockable;
    public GameObject lockedIcon;

    protected Color disabledColor = new Color(0.8f, 0.8f, 0.8f);
    
    private void Start () {

        int price = Inventory.ReturnPointsPrice(sku);
        string name = Inventory.ReturnName(sku);

        priceText.text = price.ToString();
        nameText.text = name;

        // Entries that are not unlockable leave the lock icon in whatever state the scene gave it.
        if (isUnlockable) {
            if (!DBManager.isPurchased (sku)) {
                GetComponent<Button> ().interactable = false;
                priceText.color = disabledColor;
                nameText.color = disabledColor;
                lockedIcon.SetActive (true);
            } else {
                lockedIcon.SetActive (false);
            }
        }
    }
}
