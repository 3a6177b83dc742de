/*
 * Lets XAML bind to one shared activity-indicator object: each use of the extension builds a
 * one-way Binding whose source is ActivityIndicator.Instance, and that object raises
 * PropertyChanged from its Update overloads.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Helper.MarkupExtensions
{
    /// <summary>
    /// Lets XAML give the path as the unnamed argument, as in {M:ActIndExtension IsActive}.
    /// Binds one way to a path on the shared ActivityIndicator; a null Text is replaced with an
    /// empty path.
    /// </summary>
    [ContentProperty("Text")]
    public class ActIndExtension : IMarkupExtension<BindingBase>, IValueProvider
    {
        public string Text { get; set; }
        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            var binding = new Binding
            {
                Mode = BindingMode.OneWay,
                Path = Text ?? string.Empty,
                Source = ActivityIndicator.Instance,
                Converter = Converter,
                ConverterParameter = ConverterParameter
            };
            return binding;
        }

        /// <summary>
        /// Both untyped entry points route to the typed ProvideValue, so every XAML use gets a
        /// fresh Binding on the same source.
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }

        object IValueProvider.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }

    public class ActivityIndicator : System.ComponentModel.INotifyPropertyChanged
    {
        public static ActivityIndicator Instance { get; } = new ActivityIndicator();

        /// <summary>
        /// Assigning IsActive or Message directly raises no PropertyChanged, so bound views stay
        /// stale; change them through Update.
        /// </summary>
        public bool IsActive { get; set; }

        public string Message { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Bindings re-read only the property whose name is passed here.
        /// </summary>
        public void Notify(string propertyName) =>
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));

        public void Update(bool isActive = false)
        {
            IsActive = isActive;
            Notify(nameof(IsActive));
        }

        public void Update(string message = null)
        {
            // A null message falls back to the translated L_Loading text, so the label never shows
            // empty.
            Message = message ?? Tools.Translate("L_Loading");
            Notify(nameof(Message));
        }
    }
}
