/*
 * Represents one waiting-list entry and implements IOrder and IOrderSMSModel so it fits the same
 * interfaces as regular orders. The order-only members return fixed values: chemOrderID is 0,
 * isBackorder is false, and there is no ETA or received date. Each nullable timestamp has a string
 * companion formatted by ToMySQLString. Unlike Order, these call ToMySQLString on the nullable
 * value itself, so handling null is left to that method.
 */
using System;

namespace SpecialOrders_Calnetec.Models
{
    public class WaitingListOrder : IOrder, IOrderSMSModel
    {
        /// <summary>
        /// Not linked to orderBatchID below; each one is stored on its own.
        /// </summary>
        public int batchOrderID { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string itemName { get; set; }
        public string phone { get; set; }
        public int contactPrefID { get; set; }
        public string email { get; set; }
        public int? listOrder { get; set; }
        /// <summary>
        /// A public field rather than a property, so property-only mechanisms such as WPF data
        /// binding do not see it.
        /// </summary>
        public bool isReminderSent;

        public int itemQuantity { get; set; }
        public int orderBatchID { get; set; }
        public int? allocatedBy { get; set; }
        public string allocatedByName { get; set; }
        public DateTime? allocatedDateTime { get; set; }
        public string allocatedDateTimeString { get => allocatedDateTime.ToMySQLString(); }
        public int? collectedBy { get; set; }
        public string collectedByName { get; set; }
        public DateTime? collectedDateTime { get; set; }
        public string collectedDateTimeString { get => collectedDateTime.ToMySQLString(); }
        public int? removedBy { get; set; }
        public string removedByName { get; set; }
        public DateTime? removedDateTime { get; set; }
        public string removedDateTimeString { get => removedDateTime.ToMySQLString(); }
        public DateTime? orderCreated { get; set; }
        public string orderCreatedString { get => orderCreated.ToMySQLString(); }
        public string contactType { get; set; }
        public bool isAllocated { get; set; }
        public string staffName { get; set; }
        public bool priorityPx { get; set; }
        public int? staffID { get; set; }
        public string comment { get; set; }
        public string orderContacted { get; set; }
        public string orderContactedSave { get; set; }
        public bool isRepeat { get; set; }

        // IOrder interface requirements
        public int chemOrderID => 0;

        /// <summary>
        /// Settable and stored on its own, not tied to isReminderSent, so code that updates one has
        /// to update the other itself.
        /// </summary>
        public DateTime? reminderSentDateTime { get; set; } 
        public string reminderSentDateTimeString { get => reminderSentDateTime.ToMySQLString(); }

        public bool isBackorder => false;

        public DateTime? etaMaxDate => null;

        public DateTime? receivedDate => null;
    }
}
