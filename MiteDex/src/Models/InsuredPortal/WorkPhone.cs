/*
 * Phone number kept as separate parts, with a formatted form built on demand.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class WorkPhone
    {
        public string AreaCode { get; set; }

        public string Exchange { get; set; }

        public string Extra { get; set; }

        public string FullNumber => GetNumber();

        public string Suffix { get; set; }

        /// <summary>
        /// For example, area code 555, exchange 123, suffix 4567 and a null Extra give "(555)
        /// 123-4567"; Extra is appended with no separator.
        /// </summary>
        public string GetNumber() => $"({AreaCode}) {Exchange}-{Suffix}{Extra}";
    }
}
