// Stand-in for Unity IAP: only its namespace, which SetVariables names in a using line.
namespace UnityEngine.Purchasing
{
	/// <summary>
	/// Marks the namespace; nothing in it is called.
	/// </summary>
	internal static class PurchasingMarker
	{
	}
}
