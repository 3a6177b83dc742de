/*
 * Defines a reusable header view for list groups whose settings are all bindable properties. Each
 * CLR property below only forwards to GetValue or SetValue on its static BindableProperty. Values
 * set in code, in XAML or through bindings therefore share one store and raise the same change
 * notifications.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiteDex.Helper;

namespace MiteDex.Views.UserControls.ContentViews.Misc.ListViewTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListGroupHeaderView : ContentView
    {
        /// <summary>
        /// Typed as object but defaults to an empty string, so an unset parameter reads back as ""
        /// rather than null.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
            propertyName: "CommandParameter",
            returnType: typeof(object),
            declaringType: typeof(ListGroupHeaderView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Defaults to null, so Command stays null until one is assigned or bound.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
           propertyName: "Command",
           returnType: typeof(ICommand),
           declaringType: typeof(ListGroupHeaderView),
           defaultValue: default(ICommand),
           defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty HasActionIconProperty = BindableProperty.Create(
           propertyName: "HasActionIcon",
           returnType: typeof(bool),
           declaringType: typeof(ListGroupHeaderView),
           defaultValue: false,
           defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The only TwoWay property here: a change made on the view is written back to the bound
        /// source, while the others flow only from source to view.
        /// </summary>
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(
            propertyName: "Header",
            returnType: typeof(string),
            declaringType: typeof(ListGroupHeaderView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// Unless overridden, the icon is the Icomoon.CircleTick value from the helper class.
        /// </summary>
        public static readonly BindableProperty IconProperty = BindableProperty.Create(
            propertyName: "Icon",
            returnType: typeof(string),
            declaringType: typeof(ListGroupHeaderView),
            defaultValue: Icomoon.CircleTick,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Defaults to an empty string, like Header, so reading it before any set returns "" rather
        /// than null.
        /// </summary>
        public static readonly BindableProperty ProxyProperty = BindableProperty.Create(
            propertyName: "Proxy",
            returnType: typeof(string),
            declaringType: typeof(ListGroupHeaderView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay);

        public ListGroupHeaderView()
        {
            // Loads the XAML markup, which is compiled at build time because of the
            // XamlCompilation attribute, and must run before the view's named elements are used.
            InitializeComponent();
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public bool HasActionIcon
        {
            // The unboxing cast holds for an unset value because the registered default is the
            // bool false.
            get => (bool)GetValue(HasActionIconProperty);
            set => SetValue(HasActionIconProperty, value);
        }

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public string Proxy
        {
            get => (string)GetValue(ProxyProperty);
            set => SetValue(ProxyProperty, value);
        }

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }
    }
}
