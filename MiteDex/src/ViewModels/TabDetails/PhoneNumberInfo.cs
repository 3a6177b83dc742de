/*
 * Holds one phone number as a single full string, with a static Instance field for a shared
 * object.
 */
namespace MiteDex.ViewModels.TabDetails
{
    public class PhoneNumberInfo
    {
        public static PhoneNumberInfo Instance;

        public string FullNumber { get; set; }

        public PhoneNumberInfo()
        {
        }
    }
}
