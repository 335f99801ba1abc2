namespace SpecialOrders_Calnetec.Models
{
    /// <summary>
    /// Stage of a special order. Sent to the server as its number, so the order of the members
    /// must match the server's statuses.
    /// </summary>
    public enum OrderStatus
    {
        NewRequest,
        ToOrder,
        ToReceive,
        ToCollect,
        Collected,
        Deleted,
        OnHold,
        AwaitingPayment,
        Overdue,
        ReadyToPost,
        ReceiveSkipCollect,
        UndoOrdered,
        UndoAccepted,
        UndoCollected
    }

    /// <summary>
    /// How the patient wants to be told about the order. The numbers are the contact preference ids
    /// (prefContact / contactPrefID): 1 is SMS and 2 is phone; None and OtherApp follow as 3 and 4.
    /// </summary>
    public enum ContactPref
    {
        SMS = 1,
        Phone = 2,
        None,
        OtherApp
    }
}
