/*
 * Carries a single flag that tells whether mail was returned.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class Metadata
    {
        public bool ReturnedMail { get; set; }
    }
}
