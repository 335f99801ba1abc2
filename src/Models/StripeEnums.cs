namespace SpecialOrders_Calnetec.Models
{
    /// <summary>
    /// Billing interval of a plan. The names are compared with the payment provider's plan
    /// intervals, so they must keep this spelling.
    /// </summary>
    public enum StripeSubscriptionTypeEnum
    {
        month,
        year
    }

    /// <summary>
    /// Subscription status, named exactly as the payment provider spells it. A profile without a
    /// status reads as canceled.
    /// </summary>
    public enum StripeSubStatus
    {
        canceled,
        active,
        past_due,
        trialing
    }
}
