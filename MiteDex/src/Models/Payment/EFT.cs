/*
 * Bank account details for an electronic funds transfer, with the account type held as an integer.
 */
namespace MiteDex.Models.Payment
{
    public class EFT
    {
        public string AccountHolderName { get; set; }
        public string AccountNumber { get; set; }
        public int AccountType { get; set; }
        public string RoutingNumber { get; set; }
    }
}
