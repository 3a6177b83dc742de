/*
 * Wraps a single email address string in its own object.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class EmailAddress
    {
        public string Address { get; set; }
    }
}
