/*
 * Holds one dispensed script in the shape needed by IOrderSMSModel. The order-only members are
 * fixed: chemOrderID is always 0, isBackorder is false, and both dates are null. As a result, a
 * script never reports an order number, a backorder or an arrival date.
 */
using System;

namespace SpecialOrders_Calnetec.Models
{
    public class Script : IOrderSMSModel
    {
        public string scriptID { get; set; }
        public string customerID { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string itemName { get; set; }
        public string phone { get; set; }
        public string APN { get; set; }
        public string scriptNumber { get; set; }
        public bool isOrdered { get; set; }
        public string comment { get; set; }
        public DateTime DateDispensed { get; set; }
        public DateTime DatePrescribed { get; set; }

        public int chemOrderID => 0;

        public bool isBackorder => false;

        public DateTime? etaMaxDate => null;

        public DateTime? receivedDate => null;
    }
}
