/*
 * Groups an agency's name with its postal address, email address and work phone.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class AgencyInfo
    {
        public Address Address { get; set; }
        public EmailAddress EmailAddress { get; set; }
        public string Name { get; set; }
        public WorkPhone WorkPhone { get; set; }
    }
}
