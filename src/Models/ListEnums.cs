namespace SpecialOrders_Calnetec.Models
{
    /// <summary>
    /// Radio filter of the accept and collect lists; the labels are in OrderListFilterExtensions.
    /// </summary>
    public enum OrderListFilter
    {
        ShowAll,
        ShowOnlyToday,
        HideBackorders,
        ShowOnlyBackorders
    }

    /// <summary>
    /// Which page of a waiting list is shown; the labels are in WaitingListPageExtensions.
    /// </summary>
    public enum WaitingListPage
    {
        WaitingForStock,
        ReadyToCollect,
        Allocated,
        Collected,
        Removed
    }

    /// <summary>
    /// Kind of search behind the search list: by order number, by name, or the advanced search.
    /// </summary>
    public enum searchType
    {
        order,
        name,
        advanced
    }
}
