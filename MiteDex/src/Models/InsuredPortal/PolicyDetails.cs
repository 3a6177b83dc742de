/*
 * Groups a policy's holder and its policy instance in one object.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class PolicyDetails
    {
        public PolicyHolder PolicyHolder { get; set; }
        public PolicyInstance PolicyInstance { get; set; }
    }
}
