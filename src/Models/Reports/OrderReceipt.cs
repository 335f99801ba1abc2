/*
 * Holds receipt data for one order: customer names and phone, item and quantity, supplier, amount
 * paid, staff who ordered, order and maximum ETA dates, and backorder flag.
 */
using System;

namespace SpecialOrders_Calnetec.Models.Reports
{
    public class OrderReceipt
    {
        public int chemOrderID { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string fullName { get; set; }
        public string itemName { get; set; }
        public int itemQuantity { get; set; }
        public string supplier { get; set; }
        public decimal amountPaid { get; set; }
        public bool isFullyPaid { get; set; }
        /// <summary>
        /// Turns the paid flag into "Yes" or "No" for display.
        /// </summary>
        public string isFullyPaidString => isFullyPaid ? "Yes" : "No";
        public string orderedByName { get; set; }
        public DateTime orderedDate { get; set; }
        public DateTime etaMaxDate { get; set; }
        public string phone { get; set; }
        public bool isBackorder { get; set; }
    }
}
