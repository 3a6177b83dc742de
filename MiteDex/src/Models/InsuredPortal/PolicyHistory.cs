/*
 * One entry in a policy's change history: its type, description, note, user, added and effective
 * dates, version and integer premium.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class PolicyHistory
    {
        public Date AddedDate { get; set; }
        public string Description { get; set; }
        public Date EffectiveDate { get; set; }
        public int Id { get; set; }
        public string Note { get; set; }
        public int Premium { get; set; }
        public string Type { get; set; }
        public string User { get; set; }
        public int Version { get; set; }
    }
}
