namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Result of checking an order's phone number; None means the number is valid.
    /// </summary>
    public enum PhoneValidationError
    {
        None = 0,
        TooLong,
        Invalid
    }
}
