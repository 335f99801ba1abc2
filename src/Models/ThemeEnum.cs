namespace SpecialOrders_Calnetec.Models
{
    /// <summary>
    /// Seasonal theme. Stored in the registry by name; None is the plain theme.
    /// </summary>
    public enum ThemeEnum
    {
        None,
        Christmas,
        NewYear,
        Easter
    }
}
