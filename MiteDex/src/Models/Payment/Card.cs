/*
 * A stored payment card summary: holder name, card type, expiry month and year, last four digits
 * and a token.
 */
namespace MiteDex.Models.Payment
{
    public class Card
    {
        public string CardholderName { get; set; }
        public string CardType { get; set; }
        public int ExpirationMonth { get; set; }
        public int ExpirationYear { get; set; }
        public string Last4 { get; set; }
        public string Token { get; set; }
    }
}
