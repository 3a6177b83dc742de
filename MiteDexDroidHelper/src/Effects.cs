using MiteDex.Droid.Helper;
using MiteDex.Interfaces.External;
using MiteDex.Interfaces.Internal;
using MiteDex.Services;
using System;
using System.Linq;
using Xamarin.Forms;

[assembly: Dependency(typeof(Effects))]
namespace MiteDex.Droid.Helper
{
    /// <summary>
    /// Opens a picker as an action sheet of its items.
    /// </summary>
    public class Effects : IEffects
    {
        private static readonly ILog _Log = LoggerService.GetLog(nameof(Effects));

        /// <summary>
        /// The chosen item becomes the picker's selection; cancel leaves the selection as it was.
        /// </summary>
        public async void OpenPicker(Picker picker, string cancel)
        {
            try
            {
                var choice = await Application.Current.MainPage.DisplayActionSheet(picker.Title, cancel, null, picker.Items.ToArray());
                var index = picker.Items.IndexOf(choice);
                if (index >= 0)
                {
                    picker.SelectedIndex = index;
                }
            }
            catch (Exception ex)
            {
                _Log.Error($"While opening picker {picker.Title}", ex: ex);
            }
        }
    }
}
