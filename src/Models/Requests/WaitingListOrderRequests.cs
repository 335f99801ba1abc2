/*
 * Defines request bodies for each step of a waiting-list order: creating, allocating, reallocating
 * with a comment, collecting, logging a reminder and updating. The steps after creation identify
 * the order by batchOrderID and record who acted and when, as a staff ID and a date-time string.
 * Dates travel as preformatted strings, so callers do the formatting.
 */
namespace SpecialOrders_Calnetec.Models.Requests
{
    public class NewWaitingListOrder
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string phone { get; set; }
        public int contactPrefID { get; set; }
        public int itemQuantity { get; set; }
        /// <summary>
        /// Note the name order: orderBatchID here differs from batchOrderID in the classes below,
        /// and WaitingListOrder_Update carries both, so mapping code must not swap them.
        /// </summary>
        public int orderBatchID { get; set; }
        public string orderCreatedString { get; set; }
        public bool priorityPx { get; set; }
        public int staffID { get; set; }
        /// <summary>
        /// Declared nullable here and in WaitingListOrder_Update, but not in
        /// ReallocateWaitingListOrder.
        /// </summary>
        public string? comment { get; set; }
    }
    public class AllocateWaitingListOrder
    {
        public int batchOrderID { get; set; }
        public int allocatedBy { get; set; }
        public string allocatedDateTimeString { get; set; }
    }

    public class ReallocateWaitingListOrder
    {
        public int batchOrderID { get; set; }
        public int removedBy { get; set; }
        public string removedDateTimeString { get; set; }
        public string comment { get; set; }
    }

    public class CollectWaitingListOrder
    {
        public int batchOrderID { get; set; }
        public int collectedBy { get; set; }
        public string collectedDateTimeString { get; set; }
    }

    public class WaitingListOrderReminder
    {
        public int batchOrderID { get; set; }
        public string reminderSentDateTimeString { get; set; }
    }

    public class WaitingListOrder_Update
    {
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string phone { get; set; }

        public int batchOrderID { get; set; }
        public int contactPrefID { get; set; }
        public int itemQuantity { get; set; }
        public int orderBatchID { get; set; }
        public string orderCreatedString { get; set; }
        public bool priorityPx { get; set; }
        public int staffID { get; set; }
        public string? comment { get; set; }
    }

}
