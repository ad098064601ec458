/*
 * Payment methods by number, with Unknown as 0 for an unset value.
 */
namespace BridaTec
{
    public enum EnumPaymentType
    {
        Unknown = 0,
        DirectDeposit = 1,
        CreditCard = 2
    }
}
