/*
 * Holds an id, label and name; Address reads Label for Placemark and Name for text.
 */
namespace MiteDex.Models.InsuredPortal
{
    public class Enum
    {
        public int Id { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
    }
}
