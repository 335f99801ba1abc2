namespace SpecialOrders_Calnetec.Models.Enums
{
    /// <summary>
    /// Report chosen in the report list; the name of a report value is also its report file name.
    /// </summary>
    public enum ReportType
    {
        rptOrderHistory,
        rptOrderedItems,
        rptCategoryCount
    }
}
