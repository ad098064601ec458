/*
 * Declares subscription mode and subscription type enums, each with values zero to three.
 */
namespace BridaTec
{
    public enum EnumSubscriptionMode
    {
        /// <summary>
        /// Explicit values fix each numeric code, whatever the member order.
        /// </summary>
        DefaultMode = 0,
        UnsubscribedMode = 1,
        SubscriptionMode = 2,
        ExpiredMode = 3
    }

    public enum EnumSubscriptionType
    {
        Default = 0,
        Unsubscribed = 1,
        StandardSubscription = 2,
        LifetimeWarrantySubscription = 3
    }
}
