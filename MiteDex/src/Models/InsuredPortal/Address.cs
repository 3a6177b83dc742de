/*
 * Holds a postal address and formats it two ways: ToString, also exposed as FullAddress, builds
 * one comma-separated line, and Placemark copies the fields into a Xamarin.Essentials Placemark.
 */
using System.Text.RegularExpressions;
using Xamarin.Essentials;

namespace MiteDex.Models.InsuredPortal
{
    public class Address
    {
        public string City { get; set; }
        public string County { get; set; }
        public string FullAddress => ToString();
        public Enum State { get; set; }
        public string Street1 { get; set; }
        public string Street2 { get; set; }
        public string ZipCode { get; set; }
        /// <summary>
        /// Reads State.Label with no null check, so State must be set before this is read.
        /// </summary>
        internal Placemark Placemark => new Placemark { CountryName = "United States", AdminArea = State.Label, Thoroughfare = Street1 + Street2, Locality = City };
        /// <summary>
        /// Drops the first hyphen and everything after it, so "62701-1234" becomes "62701"; a null
        /// ZipCode stays null.
        /// </summary>
        private string TrimmedZipCode => ZipCode == null ? null : Regex.Replace(ZipCode, "-.*", "");

        public override string ToString()
        {
            // When Street2 is null or empty it is left out along with its comma; a null State
            // leaves an empty slot before the zip.
            return string.IsNullOrEmpty(Street2) ?
                $"{Street1}, {City}, {State?.Name} {TrimmedZipCode}" :
                $"{Street1}, {Street2}, {City}, {State?.Name} {TrimmedZipCode}";
        }
    }
}
