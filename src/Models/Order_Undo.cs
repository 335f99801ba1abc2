/*
 * Request body naming the order to undo, along with comments.
 */
namespace SpecialOrders_Calnetec.Models {
	public class Order_Undo {


		public int orderID { get; set; }
		public string orderComments { get; set; }
	}
}
