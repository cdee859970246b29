/*
 * Runs timed upgrade purchases from the world UI. StartUpgrade checks with the local player's
 * UpgradeController. Update then fills progress from 0 to 100, scales the assigned bar, and on
 * completion raises onUpgradeFinished with the SKU before EndUpgrade resets everything.
 * Inputs.BuyingUpgrade is true while an upgrade runs, and a downed local player cancels it. The
 * UpgradeController reference is fetched when PlayerSetup reports the local player, so
 * StartUpgrade relies on that event having fired first.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class WorldUIInputController : MonoBehaviour
{
    #region Event Requests
    public delegate void RequestPurchase(string _sku);
    public static event RequestPurchase onRequestPurchase;
    /// <summary>
    /// An instance method raises a static event, so a purchase request from any instance reaches
    /// every subscriber.
    /// </summary>
    public void EventRequestPurchase(string _sku)
    {
        if (onRequestPurchase != null)
            onRequestPurchase(_sku);
    }

    public delegate void UpgradeFinished(string _sku);
    public static event UpgradeFinished onUpgradeFinished;
    #endregion

    protected UpgradeController upgradeController;

    protected string currentUpgradeSku;

    protected RectTransform currentBar;

    protected float upgradeProgress;
    protected float upgradeSpeed;
    protected float upgradeSpeedNormal = 20f;
    protected float upgradeSpeedUpgraded = 80f;

    protected bool upgrading = false;

    [SerializeField]
    private Animation healthAnim;
    [SerializeField]
    private Animation fallAnim;
    [SerializeField]
    private Animation carryAnim;
    [SerializeField]
    private Animation speedAnim;
    [SerializeField]
    private Animation handsAnim;

    public Canvas waitingUI;

    void Start()
    {
        ChangeUpgradeSpeed(false);
    }

    void OnEnable()
    {
        PlayerSetup.onLocalPlayerActive += GetReferences;
        SettingsMenuController.onEnableSettingsMenu += ChangePlayerUIVisibility;
    }

    void OnDisable()
    {
        PlayerSetup.onLocalPlayerActive -= GetReferences;
        SettingsMenuController.onEnableSettingsMenu -= ChangePlayerUIVisibility;
    }

    public void ChangePlayerUIVisibility(bool enable)
    {
        waitingUI.enabled = !enable;
    }

    void GetReferences()
    {
        // The reference is looked up only once, and later activations keep the first one.
        if (upgradeController == null) upgradeController = GameObject.FindGameObjectWithTag("LocalPlayer").GetComponent<UpgradeController>();
    }

    public void StartUpgrade(string _sku)
    {
        if (!upgradeController.CanBuyUpgrade(_sku)) return;

        Inputs.BuyingUpgrade = true;
        upgradeProgress = 0f;
        currentUpgradeSku = _sku;
        upgrading = true;

        PlayUpgradeAnim(_sku);
    }

    /// <summary>
    /// The bar shows progress only if it is sent before or during an upgrade; EndUpgrade resets it
    /// and drops the reference.
    /// </summary>
    public void SendUpgradeBar(RectTransform _bar) { currentBar = _bar; }

    public void EndUpgrade()
    {
        Inputs.BuyingUpgrade = false;
        upgrading = false;
        upgradeProgress = 0f;
        currentUpgradeSku = null;

        if (currentBar != null)
        {
            currentBar.localScale = new Vector3(0f, 1f, 1f);
            currentBar = null;
        }
    }

    void Update()
    {
        // This check runs before progress is added, so a downed player never completes an upgrade
        // in the same frame.
        if (Inputs.LocalPlayerDowned) EndUpgrade();

        if (upgrading)
        {
            // Each Update adds deltaTime times the speed. At speed 20 the bar fills in 5 seconds,
            // whatever the frame rate.
            upgradeProgress += Time.deltaTime * upgradeSpeed;

            if (upgradeProgress >= 100f)
            {
                // EndUpgrade then sets the bar back to zero width and clears currentBar, so the
                // scale line below is skipped on the finishing frame.
                upgradeProgress = 100f;
                UpgradeComplete(currentUpgradeSku);
                EndUpgrade();
            }

            // The x scale is progress divided by 100, so a progress of 50 gives half width.
            if (currentBar != null) currentBar.localScale = new Vector3(upgradeProgress * 0.01f, 1f, 1f);
        }
    }

    void UpgradeComplete(string _sku)
    {
        if (onUpgradeFinished != null) onUpgradeFinished(_sku);
    }

    /// <summary>
    /// With the perk, speed 80 fills the bar in 1.25 seconds.
    /// </summary>
    public void ChangeUpgradeSpeed(bool _hasPerk)
    {
        if (_hasPerk)
            upgradeSpeed = upgradeSpeedUpgraded;
        else
            upgradeSpeed = upgradeSpeedNormal;
    }

    void PlayUpgradeAnim(string _sku)
    {
        // The first matching keyword wins, so a SKU that contains two keywords plays only the
        // earlier one's animation.
        if (_sku.Contains("HEALTH"))
        {
            healthAnim.Play();
        }
        else if (_sku.Contains("FALL"))
        {
            fallAnim.Play();
        }
        else if (_sku.Contains("CARRY"))
        {
            carryAnim.Play();
        }
        else if (_sku.Contains("SPEED"))
        {
            speedAnim.Play();
        }
        else if (_sku.Contains("HANDS"))
        {
            handsAnim.Play();
        }
    }

    public void OpenSettings()
    {
        SettingsMenuController.EventEnableSettingsMenu(true);
    }

    public void OpenChat()
    {
        ChatUIController.EventEnableChat(true);
    }
}
