/*
 * Pairs a policy number with the text describing its status.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class LookupPolicy
    {
        public string PolicyNumber { get; set; }
        public string PolicyStatusDesc { get; set; }
    }
}
