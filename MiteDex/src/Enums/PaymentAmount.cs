/*
 * Chooses a payment amount: minimum, maximum or another amount, with Null = 0 as the unset
 * default.
 */
namespace MiteDex.Enums
{
    public enum PaymentAmount
    {
        Null = 0,
        Min = 1,
        Max = 2,
        Other = 3
    }
}
