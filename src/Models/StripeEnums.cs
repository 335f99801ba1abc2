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
    /// Subscription status, named exactly as the payment provider spells it.
    /// </summary>
    public enum StripeSubStatus
    {
        active,
        canceled,
        past_due,
        trialing
    }
}
