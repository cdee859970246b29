// Stand-in for the SIS shop's store of purchases and funds, kept in PlayerPrefs.
using UnityEngine;

namespace SIS
{
	/// <summary>
	/// What the player owns ("SIS_purchased_" + id, 1 when owned) and holds ("SIS_funds_" +
	/// currency; coins start at the data file's startingCoins).
	/// </summary>
	public static class DBManager
	{
		const string purchasedKey = "SIS_purchased_";
		const string fundsKey = "SIS_funds_";

		public static bool isPurchased(string id)
		{
			return PlayerPrefs.GetInt(purchasedKey + id) == 1;
		}

		internal static void SetPurchase(string id)
		{
			PlayerPrefs.SetInt(purchasedKey + id, 1);
		}

		public static int GetFunds(string currency)
		{
			return PlayerPrefs.GetInt(fundsKey + currency, IAPManager.startingCoins);
		}

		public static void IncreaseFunds(string currency, int amount)
		{
			PlayerPrefs.SetInt(fundsKey + currency, GetFunds(currency) + amount);
		}

		/// <summary>
		/// True once a weapon other than the melee one is owned (sight products excluded).
		/// </summary>
		public static bool PurchasedWeapon()
		{
			foreach (string id in IAPManager.products.Keys)
			{
				if (id.StartsWith("WEAPON_") && !id.Contains("SIGHT") && id != "WEAPON_MELEE_01" && isPurchased(id))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Forgets every purchase and all funds.
		/// </summary>
		public static void ClearAll()
		{
			foreach (string id in IAPManager.products.Keys)
			{
				PlayerPrefs.DeleteKey(purchasedKey + id);
			}
			PlayerPrefs.DeleteKey(fundsKey + "coins");
		}
	}
}
