/*
 * One release note: its label and description, with its date held both as text and as a DateTime.
 */
using System;

namespace MiteDex.Models
{
    public class NewReleaseItem
    {
        public string Date { get; set; }
        public DateTime DateTime { get; set; }
        public string Description { get; set; }
        public string Label { get; set; }
    }
}
