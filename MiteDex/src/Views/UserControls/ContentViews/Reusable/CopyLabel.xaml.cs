/*
 * A label-like Grid that copies its bound text to the clipboard when tapped, briefly turning the
 * tapped label gray as feedback. Value and FontAttributes are bindable so XAML can set and bind
 * them, and the tap handler hands the clipboard write to a main-thread helper.
 */
using MiteDex.Helper;
using MiteDex.Interfaces.Internal;
using MiteDex.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Reusable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CopyLabel : Grid
    {
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(
            nameof(FontAttributes),
            typeof(FontAttributes),
            typeof(CopyLabel),
            FontAttributes.None,
            BindingMode.TwoWay);

        /// <summary>
        /// Defaults to an empty string, so a tap before any binding copies empty text.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(
            nameof(Value),
            typeof(string),
            typeof(CopyLabel),
            string.Empty,
            BindingMode.TwoWay);

        private static readonly ILog _Log = LoggerService.GetLog(nameof(CopyLabel));

        public FontAttributes FontAttributes
        {
            get => (FontAttributes)GetValue(FontAttributesProperty);
            set => SetValue(FontAttributesProperty, value);
        }

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public CopyLabel() => InitializeComponent();

        /// <summary>
        /// Failures are caught and logged here because an async void handler gives the caller no
        /// task to observe.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                ((Label)sender).BackgroundColor = Color.Gray;

                // Yields briefly so the gray background can appear before it is reset.
                await Task.Delay(10);

                // Value is read when the lambda runs, not when the tap starts.
                Tools.TryInvokeOnMainThreadAsync(async () => await Clipboard.SetTextAsync(Value).ConfigureAwait(false), caller: nameof(TapGestureRecognizer_Tapped));

                ((Label)sender).BackgroundColor = Color.Transparent;
            }
            catch (Exception ex)
            {
                _Log.Error("Copy to clipboard failed", ex: ex, methodName: nameof(TapGestureRecognizer_Tapped));
            }
        }
    }
}
