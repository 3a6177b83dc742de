/*
 * Stores a phone number in parts and joins them for display.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class Phone
    {
        public string AreaCode { get; set; }
        public string Exchange { get; set; }
        public string Extra { get; set; }
        public string Suffix { get; set; }
        /// <summary>
        /// Joins Extra "(555) 123-4567" style: area code "555", exchange "123" and suffix "4567"
        /// with an empty Extra give "(555) 123-4567"; null parts add nothing.
        /// </summary>
        public string Number => Extra + "(" + AreaCode + ") " + Exchange + "-" + Suffix;
    }
}
