using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Helper.MarkupExtensions
{
    /// <summary>
    /// Binds one way to a path on the shared ActivityIndicator; a null Text is replaced with an
    /// empty path.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class ActIndExtension : IMarkupExtension<BindingBase>
    {
        public IValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public string Text { get; set; }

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
        /// Only the typed overload is supported; the untyped one always throws.
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) =>
            throw new NotSupportedException(
                $"{nameof(ActIndExtension)} IMarkupExtension.ProvideValue() is called.");
    }

    /// <summary>
    /// Singleton loading state. Its setters raise no events, so changes must go through Update or
    /// Notify.
    /// </summary>
    public class ActivityIndicator : System.ComponentModel.INotifyPropertyChanged
    {
        public static ActivityIndicator Instance { get; } = new ActivityIndicator();

        public bool IsActive { get; set; }

        public string Message { get; set; }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void Notify(string propertyName) =>
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Sets the flag and then notifies, so bindings read the new value.
        /// </summary>
        public void Update(bool isActive = false)
        {
            IsActive = isActive;
            Notify(nameof(IsActive));
        }

        public void Update(string message = null)
        {
            // A null message falls back to the translated L_Loading text.
            Message = message ?? Tools.Translate("L_Loading");
            Notify(nameof(Message));
        }
    }
}
