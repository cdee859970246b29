/*
 * Drives the armory through the host's text commands and checks the result in UI labels, active
 * objects, coin funds and saved prefs. Each test starts from the fresh game that GameTest builds.
 * In that game the balance is 500 coins and only the melee weapon is owned, so each later balance
 * can be traced from there. For example, unlocking the Niner for 400 leaves 100. The sight and
 * camo tests add funds first and then subtract every price they pay.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The armory's weapons, sights and camo, the coin shop items and the notices.
/// </summary>
public class ArmoryTests : GameTest
{
	/// <summary>
	/// Opens the armory and waits half a second of game time before a test reads its labels or
	/// positions.
	/// </summary>
	void OpenArmory()
	{
		Run("MenuUIController.OpenArmory", "wait 0.5");
	}

	[Fact]
	public void WeaponsAreBrowsedAndThePistolIsUnlockedFirst()
	{
		// The melee weapon counts as purchased before the armory has been opened or anything
		// bought.
		Assert.True(SIS.DBManager.isPurchased("WEAPON_MELEE_01"));
		OpenArmory();
		Assert.Equal("Niner", TextOf("WeaponName"));
		Assert.Equal("30", TextOf("Damage"));
		Assert.Equal("400", TextOf("UnlockPrice"));

		Run("click NextWeaponButton");
		Assert.Equal("Hornet", TextOf("WeaponName"));
		// Unlocking the second weapon before the first is refused with a notice, and the selector
		// jumps back to the Niner.
		Run("click UnlockButton", "wait 0.2");
		Assert.Equal("You need to unlock the Niner before purchasing other weapons!", TextOf("Message"));
		Assert.Equal("Niner", TextOf("WeaponName"));
		Assert.False(SIS.DBManager.isPurchased("WEAPON_SMG_01"));

		Run("click UnlockButton");
		// 500 starting coins minus the Niner's 400 leaves 100, and the unlock button is then
		// hidden for the owned weapon.
		Assert.Equal(100, Coins);
		Assert.False(Shown("UnlockButton"));

		// The pistol model is offset right just after the selection changes and has moved back to
		// about x 0 a second later.
		Transform pistol = GameObject.Find("WEAPON_PISTOL_01").transform;
		Run("click LastWeaponButton");
		Assert.True(pistol.localPosition.x > 0.05f);
		Run("wait 1");
		Assert.True(pistol.localPosition.x < 0.01f);
		Run("WeaponSelector.SpecificWeapon 2", "wait 0.5");
		Assert.Equal("Breacher", TextOf("WeaponName"));
		Run("click UnlockButton", "wait 0.1");
		// At 100 coins the Breacher's unlock opens the coin shop instead of charging, so the
		// balance stays 100.
		Assert.True(Shown("CoinsGroup"));
		Assert.Equal(100, Coins);

		Run("click CoinsBackButton", "WeaponSelector.SpecificWeapon 6", "wait 0.5");
		// The Wrench, at index 6, shows neither the sight controls nor the camo button.
		Assert.Equal("Wrench", TextOf("WeaponName"));
		Assert.False(Shown("SightUI"));
		Assert.False(Shown("CamoButton"));
	}

	[Fact]
	public void GunAchievementsFollowTheOwnedWeapons()
	{
		SIS.DBManager.IncreaseFunds("coins", 20000);
		OpenArmory();
		Run("click UnlockButton");
		// One unlock before the loop plus four in it makes five; the enthusiast achievement is
		// reported and the gunslinger one only after a sixth.
		for (int i = 1; i < 5; i++)
		{
			Run("click NextWeaponButton", "click UnlockButton");
		}
		Assert.True(Social.Progress.ContainsKey("ACHIEVEMENT_ID_GUNENTHUSIAST"));
		Assert.False(Social.Progress.ContainsKey("ACHIEVEMENT_ID_GUNSLINGER"));
		Run("click NextWeaponButton", "click UnlockButton");
		Assert.True(Social.Progress.ContainsKey("ACHIEVEMENT_ID_GUNSLINGER"));
	}

	[Fact]
	public void SightsAreBoughtForAnOwnedWeaponAndUnownedOnesPutBack()
	{
		SIS.DBManager.IncreaseFunds("coins", 2000);
		OpenArmory();
		Run("click NextSightButton");
		Assert.Equal("Red Dot", TextOf("SightName"));
		Assert.True(Shown("UnlockSightButton"));
		Run("click UnlockSightButton");
		// While the pistol is unowned, a sight cannot be bought for it.
		Assert.False(SIS.DBManager.isPurchased("WEAPON_PISTOL_01SIGHT_REDDOT"));

		// SelectedWeapon 0 puts the first, already owned sight back, so no unlock sight button
		// shows.
		Run("click LastSightButton", "Armory.SelectedWeapon 0");
		Assert.False(Shown("UnlockSightButton"));
		Run("click NextSightButton", "click UnlockButton", "click UnlockSightButton");
		Assert.True(SIS.DBManager.isPurchased("WEAPON_PISTOL_01SIGHT_REDDOT"));
		// 500 + 2000 - 400 for the pistol - 250 for the Red Dot = 1850.
		Assert.Equal(1850, Coins);
		Assert.False(Shown("UnlockSightButton"));
		LoadoutModelController pistol = Find<LoadoutModelController>("WEAPON_PISTOL_01");
		// Only the first sight object is active, and its mesh wears the "Unlocked" material.
		Assert.Equal(new[] { true, false, false }, pistol.sights.Select(s => s.activeSelf).ToArray());
		Assert.Equal("Unlocked", pistol.sightMeshes[0].material.name);

		Run("click NextSightButton", "click NextSightButton", "click NextSightButton");
		Assert.Equal("Combat Scope", TextOf("SightName"));
		// Browsing to an unowned sight swaps the preview mesh to the "Locked" material.
		Assert.Equal("Locked", pistol.sightMeshes[0].material.name);
		Run("click ArmoryBackButton", "wait 0.5");
		// Leaving the armory on an unowned sight saves index 0, not the previewed one.
		Assert.Equal(0, UPlayerPrefs.GetInt("WEAPON_PISTOL_01_SIGHT"));

		OpenArmory();
		Run("click NextSightButton");
		// An owned sight is saved as soon as it is selected; moving on to an unowned one and
		// changing weapon resets the pref to 0.
		Assert.Equal(1, UPlayerPrefs.GetInt("WEAPON_PISTOL_01_SIGHT"));
		Run("click NextSightButton", "click NextWeaponButton");
		Assert.Equal(0, UPlayerPrefs.GetInt("WEAPON_PISTOL_01_SIGHT"));
	}

	[Fact]
	public void CamoPanelOpensForOwnedWeaponsAndCamosAreBoughtThenWorn()
	{
		SIS.DBManager.IncreaseFunds("coins", 1000);
		OpenArmory();
		Run("click CamoButton", "wait 1");
		// With the pistol unowned the camo panel stays at or below y -1000, so its buttons cannot
		// be reached.
		Assert.False(Find<ArmoryCamoController>("Armory(Clone)").camoUI.localPosition.y > -1000f);
		Assert.Contains("Camo1 can't be reached.", Run("click Camo1"));
		Assert.False(SIS.DBManager.isPurchased("CAMO_LIGHT"));
		Assert.Equal("300", Find<CamoSelection>("Camo1").Price.text);
		Assert.True(Find<CamoSelection>("Camo1").Coins.enabled);
		// A camo sold for real money shows a currency price and no coin icon.
		Assert.Equal("$0.99", Find<CamoSelection>("Camo10").Price.text);
		Assert.False(Find<CamoSelection>("Camo10").Coins.enabled);
		Assert.True(Find<CamoSelection>("Camo1").Locked.activeSelf);
		// Camo0 is never shown locked.
		Assert.False(Find<CamoSelection>("Camo0").Locked.activeSelf);

		Run("click UnlockButton", "click CamoButton", "wait 1");
		Assert.True(Find<ArmoryCamoController>("Armory(Clone)").camoUI.localPosition.y > -10f);
		Run("click Camo1");
		Assert.True(SIS.DBManager.isPurchased("CAMO_LIGHT"));
		// 500 + 1000 - 400 - 300 = 800.
		Assert.Equal(800, Coins);
		Assert.False(Find<CamoSelection>("Camo1").Locked.activeSelf);
		string slots = Run("show");
		Assert.DoesNotContain("Camo1/Locked", slots);
		Assert.DoesNotContain("Camo0/Locked", slots);
		// Locked slots list their coin price and icon in the "show" dump; the bought and default
		// camos have no Locked child.
		Assert.Contains("Camo2/Locked/Price: \"400\"\nArmory(Clone)/ArmoryMenu/WeaponGroup/CamoPanel/Camo2/Locked/Coins: image Coin", slots);
		// Buying a camo does not equip it; a second click is needed for that.
		Assert.Equal(0, UPlayerPrefs.GetInt("WEAPON_PISTOL_01_CAMO"));

		Run("click Camo1", "wait 1");
		Assert.Equal(1, UPlayerPrefs.GetInt("WEAPON_PISTOL_01_CAMO"));
		Assert.Equal("Light", TextOf("CamoName"));
		MeshRenderer[] meshes = Find<LoadoutModelController>("WEAPON_PISTOL_01").weaponMeshes;
		// The camo material goes on the first two weapon meshes but not the third, and equipping
		// closes the panel again.
		Assert.Equal(new[] { "Light", "Light" }, meshes.Take(2).Select(m => m.material.name).ToArray());
		Assert.NotEqual("Light", meshes[2].material?.name);
		Assert.False(Find<ArmoryCamoController>("Armory(Clone)").camoUI.localPosition.y > -1000f);

		Run("click CamoButton", "wait 1", "click Camo10");
		// GameTest sets the store not to pay, so the real money camo stays unbought.
		Assert.False(SIS.DBManager.isPurchased("CAMO_DIGITAL"));
	}

	[Fact]
	public void ShopItemsShowTheirProductAndTheStoreLeavesThemUnpaid()
	{
		Run("MenuUIController.OpenArmoryToCoins", "wait 0.5");
		// Title, Description, Price, Icon and Savings, in that order.
		UnityEngine.UI.Text Label(string item, int i) => GameObject.Find(item).transform.GetChild(i).GetComponent<UnityEngine.UI.Text>();
		Assert.Equal("5,000 Coins", Label("COINS_5000", 0).text);
		Assert.Equal("A large pack of coins.", Label("COINS_5000", 1).text);
		Assert.Equal("$3.99", Label("COINS_5000", 2).text);
		// The savings label shows on the 5,000 pack and is hidden on the 1,000 pack.
		Assert.Equal("-20%", Label("COINS_5000", 4).text);
		Assert.False(Label("COINS_1000", 4).gameObject.activeSelf);

		Assert.Contains("declined", Run("click COINS_1000"));
		// A declined store purchase leaves the 500 starting coins.
		Assert.Equal(500, Coins);
		Assert.Contains("no past purchases", Run("MenuUIController.RestoreTransactions"));

		SIS.AppStore.pays = true;
		Run("click COINS_5000");
		// Once the store pays, 500 + 5000 = 5500.
		Assert.Equal(5500, Coins);
	}

	[Fact]
	public void NoticesShowOneAtATimeAndSkipAWaitingDuplicate()
	{
		// Of the four notices the third is dropped as a copy of the one still waiting, while the
		// last "First" is kept because its copy is already on screen.
		Run("IAPMessage.ShowIAPMessage First", "IAPMessage.ShowIAPMessage Second", "IAPMessage.ShowIAPMessage Second", "IAPMessage.ShowIAPMessage First");
		Assert.Equal("First", TextOf("Message"));
		// Each notice stays up for about 2.5 seconds, so waits of 2.6 step through the queue and
		// then hide the canvas.
		Run("wait 2.6");
		Assert.Equal("Second", TextOf("Message"));
		Run("wait 2.6");
		Assert.Equal("First", TextOf("Message"));
		Run("wait 2.6");
		Assert.False(Shown("IAPCanvas"));
	}
}
