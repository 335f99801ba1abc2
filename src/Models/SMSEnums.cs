namespace SpecialOrders_Calnetec.Models
{
    /// <summary>
    /// Kind of SMS text. The server sends it with each custom SMS text (CustomSMS.SMSTypeEnum), so
    /// the members must match the server's.
    /// </summary>
    public enum SMSType
    {
        Requested,
        Ordered,
        Received,
        Collected,
        Reminder,
        Backorder,
        Receiving,
        Receiving_NoETA,
        ListAdd,
        ListRemoved,
        ListReminder,
        WaitingListAdded,
        WaitingListArrived,
        WaitingListReminder,
        SpeedScanSMSCollect
    }

    /// <summary>
    /// SMS gateway. Passed to the SMS library as its number, so the numbers must match the
    /// library's provider ids; None means no override.
    /// </summary>
    public enum SMSProviderEnum
    {
        None = 0,
        SMSBroadcast = 1,
        CellCast = 2,
        Chatti = 3
    }
}
