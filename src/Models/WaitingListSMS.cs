/*
 * Pairs an SMS text with the order batch it belongs to.
 */
namespace SpecialOrders_Calnetec.Models {
	public class WaitingListSMS {


        public string SMSText { get; set; }
        public int orderBatchID { get; set; }
    }
}
