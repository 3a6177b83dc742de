/*
 * Models one driver on a policy and exposes it to pickers and lists through IPicker and IListItem,
 * with DisplayName forwarding to the computed FullName.
 */
using MiteDex.Interfaces.Internal;

namespace MiteDex.Models.InsuredPortal
{
    public class Driver : IPicker, IListItem
    {
        public object AccidentPrevention { get; set; }
        public Date DateOfBirth { get; set; }
        public object DefensiveDriver { get; set; }
        public string DisplayName => FullName;
        public Enum DriverExclusionReason { get; set; }
        public Enum DriverType { get; set; }
        public object EmployerName { get; set; }
        public string FirstName { get; set; }

        /// <summary>
        /// Returns an empty string only when both first and last names are null or empty; otherwise
        /// it joins the parts with single spaces and puts MiddleName between them when present, so
        /// a missing last name still leaves a trailing space.
        /// </summary>
        public string FullName
        {
            get
            {
                if (string.IsNullOrEmpty(FirstName) && string.IsNullOrEmpty(LastName))
                {
                    return "";
                }
                else
                {
                    return string.IsNullOrEmpty(MiddleName) ? FirstName + " " + LastName : FirstName + " " + MiddleName + " " + LastName;
                }
            }
        }

        public Enum Gender { get; set; }
        public string Icon { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Also checks MiddleName, so a middle name alone makes this false even though FullName
        /// then returns an empty string.
        /// </summary>
        public bool IsEmpty => string.IsNullOrEmpty(FirstName) && string.IsNullOrEmpty(LastName) && string.IsNullOrEmpty(MiddleName);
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
        /// <summary>
        /// Every driver starts with the same fixed identifier, which each instance can overwrite.
        /// </summary>
        public string AutomationId { get; set; } = "ListItem_Driver";
    }
}
