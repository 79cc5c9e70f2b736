// Stand-in for Unity IAP's UnityEngine.Purchasing.Security namespace (receipt validation): the game only
// imports it, so it only has to exist.
namespace UnityEngine.Purchasing.Security
{
	internal static class ReceiptValidation
	{
	}
}
