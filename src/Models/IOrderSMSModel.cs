using System;

namespace SpecialOrders_Calnetec.Models
{
    /// <summary>
    /// What an SMS text needs from an order, a script or a waiting-list entry; the models that are
    /// not orders return fixed values for the order-only members.
    /// </summary>
    public interface IOrderSMSModel
    {
        int chemOrderID { get; }
        string firstName { get; }
        string lastName { get; }
        string itemName { get; }
        string phone { get; }
        bool isBackorder { get; }
        DateTime? etaMaxDate { get; }
        DateTime? receivedDate { get; }
    }
}
