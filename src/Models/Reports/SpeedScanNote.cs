/*
 * Holds order details for a speed-scan note, like OrderReceipt but without the amount paid and
 * with a status text derived from the order status.
 */
using System;

namespace SpecialOrders_Calnetec.Models.Reports
{
    public class SpeedScanNote
    {
        public int chemOrderID { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string fullName { get; set; }
        public string itemName { get; set; }
        public int itemQuantity { get; set; }
        public bool isBackorder { get; set; }
        public string supplier { get; set; }
        public bool isFullyPaid { get; set; }
        public string isFullyPaidString => isFullyPaid ? "Yes" : "No";
        public string orderedByName { get; set; }
        public DateTime orderedDate { get; set; }
        public DateTime etaMaxDate { get; set; }
        public string phone { get; set; }
        public string orderStatusString
        {
            get
            {
                // Computed on each read through ToSpeedScanNoteStatus, so setting newOrderStatus
                // is the only way to change this text.
                return newOrderStatus.ToSpeedScanNoteStatus();
            }
        }
        public OrderStatus newOrderStatus { get; set; }
    }
}
