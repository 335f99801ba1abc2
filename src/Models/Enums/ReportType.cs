namespace SpecialOrders_Calnetec.Models.Enums
{
    /// <summary>
    /// Report chosen in the report list; the name of a report value is also its report file name.
    /// None is the default, when no report is chosen.
    /// </summary>
    public enum ReportType
    {
        None = 0,
        rptOrderHistory,
        rptOrderedItems,
        rptCategoryCount
    }
}
