namespace SpecialOrders_Calnetec.Models.Enums
{
    /// <summary>
    /// Where a notification is shown; Default is the usual place and Center is used for category
    /// pop-ups.
    /// </summary>
    public enum NotificationLayout
    {
        Default,
        Center
    }

    /// <summary>
    /// What the input box accepts; Number allows digits only.
    /// </summary>
    public enum InputBoxType
    {
        Text,
        Number
    }
}
