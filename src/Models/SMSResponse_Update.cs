/*
 * Identifies, by responseID, the SMS reply an update applies to.
 */
namespace SpecialOrders_Calnetec.Models {
	public class SMSResponse_Update {

        public int responseID { get; set; }
    }
}
