/*
 * A list section that is itself an observable collection of its items, and also carries a header
 * key-value pair, a header height, an icon, an add-icon flag and two commands.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace MiteDex.Models
{
    public class ListViewGroup<T> : ObservableCollection<T>
    {
        public ICommand Action { get; set; }
        public ICommand ActionAsync { get; set; }
        public bool HasAddIcon { get; set; }
        public KeyValuePair<string, string> Header { get; set; }
        public string H { get; set; }
        public double HeaderHeight { get; set; }
        public string Icon { get; internal set; }
    }
}
