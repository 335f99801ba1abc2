namespace SpecialOrders_Calnetec.Models.Enums
{
    /// <summary>
    /// Where a contact log entry comes from. Sent to the server as its number (contactLogType).
    /// </summary>
    public enum ContactLogOriginEnum
    {
        Order,
        WaitingList,
        SpeedScanSMS
    }

    /// <summary>
    /// Kind of contact log message. Sent to the server by name (messageType); None is the default
    /// and is never sent as a name.
    /// </summary>
    public enum ContactLogMessageType
    {
        None = 0,
        Request,
        Order,
        Receive,
        Collect,
        OnHold,
        AwaitingPayment,
        Collected,
        Overdue,
        ManualSMS,
        BulkOrder,
        BulkWaitingList,
        WaitingListAdded,
        WaitingListAllocated,
        WaitingListReminder
    }

    /// <summary>
    /// Which contact log entries the contact log list loads.
    /// </summary>
    public enum ContactLogSearchTypeEnum
    {
        All,
        Order,
        WaitingList,
        ScriptNumber
    }
}
