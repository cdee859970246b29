// Stand-in for the SIS shop: the product list read from ShopProducts.json, and purchases paid in coins or through the app store stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace SIS
{
	/// <summary>
	/// A price in a virtual currency.
	/// </summary>
	public class IAPCurrency
	{
		public string name;
		public int amount;
	}

	/// <summary>
	/// A product: priced in coins (isVirtual, virtualPrice) or in money (realPrice). A consumable
	/// is a coin pack granting its coins.
	/// </summary>
	public class IAPObject
	{
		public string id;
		public string title;
		public string description;
		public string realPrice;
		public bool isVirtual;
		public List<IAPCurrency> virtualPrice;
		public Sprite icon;
		public bool consumable;
		public int grants;
	}

	/// <summary>
	/// Raises onNonConsubablePurchased after a non-consumable is bought.
	/// </summary>
	public static class IAPListener
	{
		public delegate void NonConsumablePurchased();
		public static event NonConsumablePurchased onNonConsubablePurchased;

		internal static void EventNonConsumablePurchased()
		{
			onNonConsubablePurchased?.Invoke();
		}
	}

	/// <summary>
	/// The shop: its products and their purchase.
	/// </summary>
	public static class IAPManager
	{
		public static event Action<string> purchaseFailedEvent;

		static Dictionary<string, IAPObject> loaded;
		static int starting;

		record Product(string id, string title, string description, int coins, string price, bool consumable, int grants);
		record Catalog(int startingCoins, List<Product> products);

		internal static Dictionary<string, IAPObject> products
		{
			get
			{
				Load();
				return loaded;
			}
		}

		internal static int startingCoins
		{
			get
			{
				Load();
				return starting;
			}
		}

		/// <summary>
		/// Reads the product list once, on first use.
		/// </summary>
		static void Load()
		{
			if (loaded != null)
			{
				return;
			}
			string path = Path.Combine(AppContext.BaseDirectory, "ShopProducts.json");
			if (!File.Exists(path))
			{
				throw new FileNotFoundException("The shop's product list is missing (src/ShopProducts.json copied next to the program).", path);
			}
			Catalog catalog = JsonSerializer.Deserialize<Catalog>(File.ReadAllText(path));
			starting = catalog.startingCoins;
			loaded = catalog.products.ToDictionary(p => p.id, p => new IAPObject()
			{
				id = p.id,
				title = p.title,
				description = p.description,
				realPrice = p.price,
				isVirtual = p.price == null,
				virtualPrice = p.price == null ? new List<IAPCurrency>() { new IAPCurrency() { name = "coins", amount = p.coins } } : new List<IAPCurrency>(),
				icon = new Sprite(p.id),
				consumable = p.consumable,
				grants = p.grants
			});
		}

		public static IAPObject GetIAPObject(string id)
		{
			return id != null && products.TryGetValue(id, out IAPObject product) ? product : null;
		}

		/// <summary>
		/// Buys with coins when priced in coins, else through the app store. On success a coin pack
		/// adds its coins and anything else is owned.
		/// </summary>
		public static void PurchaseProduct(string id)
		{
			IAPObject product = GetIAPObject(id);
			string error = product == null ? "Unknown product."
				: !product.consumable && DBManager.isPurchased(id) ? "Already owned."
				: product.isVirtual && DBManager.GetFunds("coins") < product.virtualPrice[0].amount ? "Insufficient funds."
				: !product.isVirtual && !AppStore.Pay(product) ? "Payment declined."
				: null;
			if (error != null)
			{
				Debug.Log("Shop: purchase of " + id + " failed: " + error);
				purchaseFailedEvent?.Invoke(error);
				return;
			}
			if (product.isVirtual)
			{
				DBManager.IncreaseFunds("coins", -product.virtualPrice[0].amount);
			}
			if (product.consumable)
			{
				DBManager.IncreaseFunds("coins", product.grants);
			}
			else
			{
				DBManager.SetPurchase(id);
			}
			Debug.Log("Shop: bought " + id + "; coins " + DBManager.GetFunds("coins") + ".");
			if (!product.consumable)
			{
				IAPListener.EventNonConsumablePurchased();
			}
		}

		public static void RestoreTransactions()
		{
			AppStore.Restore();
		}
	}
}
