// Stand-in for Unity IAP's UnityEngine.Purchasing.Product: a store product and its store listing.
namespace UnityEngine.Purchasing
{
	public class Product
	{
		private readonly string m_id;
		private readonly ProductMetadata m_metadata;

		public Product(string id, ProductMetadata metadata)
		{
			m_id = id;
			m_metadata = metadata;
		}

		public string id { get { return m_id; } }
		public ProductMetadata metadata { get { return m_metadata; } }
	}
}
