/*
 * Handles buying weapon upgrades and perks for the player it sits on, paid with points from the
 * scene's PlayerScore. CanBuyUpgrade checks price and ownership by searching the sku for
 * substrings. The charge itself happens in UpgradeFinished when the world UI raises
 * onUpgradeFinished: it deducts the points, applies the effect and plays the purchase sound. Five
 * flags track owned perks, and ClearPerks resets them, along with every perk effect, when the
 * player is downed.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[RequireComponent(typeof(PlayerHealth))]
[RequireComponent(typeof(WeaponController))]
[RequireComponent(typeof(PlayerMovement))]
public class UpgradeController : MonoBehaviour {

    protected WeaponController weaponController;
    protected PlayerHealth playerHealth;
    protected PlayerMovement playerMov;
    protected PlayerScore playerScore;
    protected WorldUIInputController worldUIInputController;

    protected bool ownHealthPerk;
    protected bool ownFallPerk;
    protected bool ownCarryPerk;
    protected bool ownSpeedPerk;
    protected bool ownHandsPerk;

    /// <summary>
    /// Indexed by the current weapon's upgrade level: level 0 costs 1000, level 4 costs 3000, and
    /// index 5, the max level, costs 0. The string table below mirrors it, showing MAX for display.
    /// </summary>
    protected int[] weaponUpgradePricesInt = new int[6] { 1000, 1500, 2000, 2500, 3000, 0 }; //0 is MAX
    protected int weaponMaxUpgradeLevel = 5;

    //Used for UI visual
    public static string[] weaponUpgradesPrices = new string[6] { "1000", "1500", "2000", "2500", "3000", "MAX" };

    private void Start () {

        weaponController = GetComponent<WeaponController>();
        playerHealth = GetComponent<PlayerHealth>();
        playerMov = GetComponent<PlayerMovement>();
        playerScore = GameObject.FindGameObjectWithTag("PlayerScore").GetComponent<PlayerScore>();
        if(playerScore == null){
            Debug.LogError("upgrade controller could not find playerscore");
        }
        worldUIInputController = GameObject.FindGameObjectWithTag("WorldUIController").GetComponent<WorldUIInputController>();
    }

    /// <summary>
    /// Subscribes to the static events on enable and unsubscribes on disable, so a disabled or
    /// destroyed controller leaves no handler attached.
    /// </summary>
    private void OnEnable () {
        WorldUIInputController.onUpgradeFinished += UpgradeFinished;
        PlayerHealth.onDownedStateChanged += ClearPerks;
    }

    private void OnDisable () {
        WorldUIInputController.onUpgradeFinished -= UpgradeFinished;
        PlayerHealth.onDownedStateChanged -= ClearPerks;
    }

    /// <summary>
    /// Weapon skus are priced from the table above at the current level and refused once that level
    /// reaches weaponMaxUpgradeLevel. Perk skus take their price from Inventory and are refused if
    /// the matching flag is set. An sku containing neither WEAPON nor PERK returns true. Example:
    /// with 1200 points at level 1, 1200 &lt; 1500, so the weapon upgrade is refused.
    /// </summary>
    public bool CanBuyUpgrade (string _sku) {

        if(_sku.Contains("WEAPON")){
            if(playerScore.Points < weaponUpgradePricesInt[Inputs.CurrentWeaponCurrentUpgradeLevel]){
                Debug.Log("Not enough points!");
                return false;
            }
            if(Inputs.CurrentWeaponCurrentUpgradeLevel >= weaponMaxUpgradeLevel){
                Debug.Log("Already fully upgraded!");
                return false;
            }
        } else if(_sku.Contains("PERK")){
            if(playerScore.Points < Inventory.ReturnPointsPrice(_sku)){
                return false;
            }
            if(_sku.Contains("HEALTH") && ownHealthPerk){
                return false;
            }
            if(_sku.Contains("FALL") && ownFallPerk){
                return false;
            }
            if(_sku.Contains("CARRY") && ownCarryPerk){
                return false;
            }
            if(_sku.Contains("SPEED") && ownSpeedPerk){
                return false;
            }
            if(_sku.Contains("HANDS") && ownHandsPerk){
                return false;
            }
        }
        
        return true;
    }

    /// <summary>
    /// The weapon price is read before UpgradeCurrentWeapon runs, so a purchase at level 2 is
    /// charged 2000. The purchase sound plays even for an sku that matched neither branch.
    /// </summary>
    private void UpgradeFinished (string _sku) {

        if(_sku.Contains("WEAPON")){
            playerScore.ChangePoints(-weaponUpgradePricesInt[Inputs.CurrentWeaponCurrentUpgradeLevel]);
            UpgradeCurrentWeapon();
        } else if(_sku.Contains("PERK")){
            playerScore.ChangePoints(-Inventory.ReturnPointsPrice(_sku));
            UpgradePlayerWithPerk(_sku);
        }
        
        SoundEffectsManager.current.PlayPurchaseSound();
    }
    
    /// <summary>
    /// A weapon without a WeaponUpgrades component is left unchanged.
    /// </summary>
    protected void UpgradeCurrentWeapon () {

        WeaponUpgrades wu = weaponController.ActiveWeapon.GetComponent<WeaponUpgrades>();
        if(wu != null){
            wu.UpgradeWeaponInGame();
        }
    }

    /// <summary>
    /// Tests the sku in the order HEALTH, FALL, CARRY, SPEED, HANDS and applies only the first
    /// match. It sets the owned flag so CanBuyUpgrade refuses a repeat. The hands perk both speeds
    /// up the world UI and sets the global Inputs.SwiftHands flag.
    /// </summary>
    protected void UpgradePlayerWithPerk (string _sku) {

        if(_sku.Contains("HEALTH")){
            ownHealthPerk = true;
            playerHealth.ChangeMaxHealth(true);
        } else if(_sku.Contains("FALL")){
            ownFallPerk = true;
            playerMov.ChangeFallDamage(true);
        } else if(_sku.Contains("CARRY")){
            ownCarryPerk = true;
            weaponController.ChangeCarryAmount(true);
        } else if(_sku.Contains("SPEED")){
            ownSpeedPerk = true;
            playerMov.ChangeSpeedUpgrade(true);
        } else if(_sku.Contains("HANDS")){
            ownHandsPerk = true;
            worldUIInputController.ChangeUpgradeSpeed(true);
            Inputs.SwiftHands = true;
        }
    }

    /// <summary>
    /// Runs on every downed-state change but acts only when downed is true; after revival, perks
    /// stay off until they are bought again. Every perk effect is reversed, whether or not it was
    /// owned.
    /// </summary>
    private void ClearPerks(bool _downed){

        if(_downed){
            ownHealthPerk = false;
            ownFallPerk = false;
            ownCarryPerk = false;
            ownSpeedPerk = false;
            ownHandsPerk = false;
            playerHealth.ChangeMaxHealth(false);
            playerMov.ChangeFallDamage(false);
            playerMov.ChangeSpeedUpgrade(false);
            weaponController.ChangeCarryAmount(false);
            worldUIInputController.ChangeUpgradeSpeed(false);
            Inputs.SwiftHands = false;
        }
    }
}
