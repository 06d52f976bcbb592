/*
 * Stand-in for Unity IAP (a billing service, not rebuilt).
 */
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }
}
