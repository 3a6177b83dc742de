/*
 * Models the named insured with the same personal, license, relationship and violation fields as
 * Driver, but without picker or list interfaces, icon, display name, automation id or emptiness
 * check. FullName is the only computed member.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class PolicyHolder
    {
        public object AccidentPrevention { get; set; }
        public Date DateOfBirth { get; set; }
        public object DefensiveDriver { get; set; }
        public Enum DriverExclusionReason { get; set; }
        public Enum DriverType { get; set; }
        public object EmployerName { get; set; }
        public string FirstName { get; set; }
        /// <summary>
        /// Unlike Driver.FullName, this never returns early: with no names set it yields a single
        /// space, and with a middle name it joins all three parts with spaces.
        /// </summary>
        public string FullName
        {
            get
            {
                if (string.IsNullOrEmpty(MiddleName))
                {
                    return FirstName + " " + LastName;
                }
                else
                {
                    return FirstName + " " + MiddleName + " " + LastName;
                }
            }
        }
        public Enum Gender { get; set; }
        public int Id { get; set; }
        public bool IsSR22 { get; set; }
        public bool IsSR50 { get; set; }
        public string LastName { get; set; }
        public bool License36Months { get; set; }
        public string LicenseNumber { get; set; }
        public Enum LicenseState { get; set; }
        public Enum LicenseType { get; set; }
        public bool Locked { get; set; }
        public Enum MaritalStatus { get; set; }
        public string MiddleName { get; set; }
        public string Occupation { get; set; }
        public Enum Relationship { get; set; }
        public object[] Violations { get; set; }
    }
}
