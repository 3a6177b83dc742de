/*
 * A Xamarin.Forms content view whose layout is defined in XAML compiled at build time. Callers
 * hand it a VehicleDriverPassengerVM through the VDP bindable property, which stores the value in
 * the bindable property system so that XAML bindings can set it.
 */
using MiteDex.ViewModels.UserControls.Claims;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Views.UserControls.ContentViews.Claims
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleDriverPassengerView : ContentView
    {
        #region constructors

        public VehicleDriverPassengerView()
        {
            // Builds the child elements declared in the XAML, so it must run before any named
            // element is used.
            InitializeComponent();
        }

        #endregion

        #region private properties
        #endregion

        #region public properties
        #region bindable properties
        /// <summary>
        /// The default is null and the mode is one way, so VDP stays null until it is bound or set,
        /// and the view never writes changes back to its binding source.
        /// </summary>
        public static readonly BindableProperty VDPProperty = BindableProperty.Create(propertyName: "VDP", returnType: typeof(VehicleDriverPassengerVM), declaringType: typeof(VehicleDriverPassengerView), defaultValue: null, defaultBindingMode: BindingMode.OneWay);

        public VehicleDriverPassengerVM VDP
        {
            // Reads and writes go through GetValue and SetValue rather than a backing field, so
            // values set by bindings and by code share one store.
            get { return (VehicleDriverPassengerVM)GetValue(VDPProperty); }
            set { SetValue(VDPProperty, value); }
        }
        #endregion
        #endregion

        #region public methods


        #endregion

        #region private methods
        #endregion
    }
}
