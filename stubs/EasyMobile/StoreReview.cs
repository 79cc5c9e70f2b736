// Stand-in for Easy Mobile's EasyMobile.StoreReview: there is no store, so a rating request only logs.
namespace EasyMobile
{
	public static class StoreReview
	{
		public static bool CanRequestRating()
		{
			return true;
		}

		public static void RequestRating()
		{
			UnityEngine.Debug.Log("[EasyMobile] RequestRating: the store's rating dialog would open here.");
		}
	}
}
