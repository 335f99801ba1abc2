namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// A patient's order, either a special order or a waiting-list entry.
    /// </summary>
    public interface IOrder
    {
        string firstName { get; }
        string lastName { get; }
        string itemName { get; }
        string phone { get; }
        string email { get; }
        int itemQuantity { get; }
        bool isBackorder { get; }
    }
}
