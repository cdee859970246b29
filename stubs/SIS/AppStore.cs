// Stand-in for the app store: it takes money payments and restores past ones; here it declines every payment and has nothing to restore.
using UnityEngine;

namespace SIS
{
	/// <summary>
	/// The store behind products priced in money. No account or card is behind it, so every
	/// payment is declined, unless a test sets pays.
	/// </summary>
	internal static class AppStore
	{
		/// <summary>
		/// Set only by a test's own call: the store then takes the payment.
		/// </summary>
		internal static bool pays;

		internal static bool Pay(IAPObject product)
		{
			Debug.Log("App store: " + product.realPrice + " for " + product.id + (pays ? " paid." : " declined."));
			return pays;
		}

		internal static void Restore()
		{
			Debug.Log("App store: no past purchases to restore.");
		}
	}
}
