namespace SpecialOrders_Calnetec.Models.Enums
{
    /// <summary>
    /// Status of a scheduled SMS, sent by the server as a number. No status is named in the app; it
    /// is only shown as text.
    /// </summary>
    public enum SMSScheduleStatus
    {
    }

    /// <summary>
    /// Error code in an API error response, sent by the server as a number. No code is named in the
    /// app.
    /// </summary>
    public enum ApiResponseCodes
    {
    }

    /// <summary>
    /// Status of a CalnetecResponse. A reply without a status counts as failed.
    /// </summary>
    public enum ResponseStatusEnum
    {
        Failed,
        Success
    }
}
