/*
 * Describes one order category. It holds the category's default location and supplier, its print
 * and collection options, notification rules, email address and warning text.
 */
namespace SpecialOrders_Calnetec.Models
{
    public class Category
    {
		


		public int categoryID { get; set; }
		public string categoryName { get; set; }
		/// <summary>
		/// Nullable, so a category can have no default location; locationName holds the location's
		/// display name alongside the ID.
		/// </summary>
		public int? defaultLocation { get; set; }
		public string locationName { get; set; }
		public bool active { get; set; }
		public bool isOrdered { get; set; }
		public bool skipCollect { get; set; }
		public bool printCollectSheet { get; set; }
		public bool printOrderedSheet { get; set; }
		public bool payBeforeNotify { get; set; }
		public bool isPost { get; set; }
		public string emailAddress { get; set; }
		public string warningMessage { get; set; }
		public string defaultSupplier { get; set; }
	}
}
