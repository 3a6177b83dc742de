/*
 * A collapsible row with a heading area and a hidden content region, called mainCV, that a tap on
 * a Grid shows or hides. The bindable properties hold display data for the markup. ViewChanged
 * reports the expanded state outward after each tap. The icon and mainCV both start collapsed and
 * are flipped together, so they stay in step.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MiteDex.Helper;

namespace MiteDex.Views.UserControls.ContentViews.Reusable
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpandableCellView : StackLayout
    {
        /// <summary>
        /// None of these properties registers a property-changed callback, so setting one only
        /// stores the value and any visible effect comes through bindings to it.
        /// </summary>
        public static readonly BindableProperty CheckedProperty = BindableProperty.Create(propertyName: nameof(Checked), returnType: typeof(bool), declaringType: typeof(ExpandableCellView), defaultValue: false, defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty DrawLineProperty = BindableProperty.Create(propertyName: nameof(DrawLine), returnType: typeof(bool), declaringType: typeof(ExpandableCellView), defaultValue: false, defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty ExpandedViewProperty = BindableProperty.Create(propertyName: nameof(ExpandedView), returnType: typeof(ContentView), declaringType: typeof(ExpandableCellView), defaultValue: null, defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty HeadingProperty = BindableProperty.Create(propertyName: nameof(Heading), returnType: typeof(string), declaringType: typeof(ExpandableCellView), defaultValue: string.Empty,
                defaultBindingMode: BindingMode.OneWay);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(propertyName: nameof(Value), returnType: typeof(string), declaringType: typeof(ExpandableCellView), defaultValue: string.Empty,
               defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// With OneWayToSource, values set here flow to the binding source, but changes on the
        /// source never flow back into the control.
        /// </summary>
        public static readonly BindableProperty ViewChangedProperty = BindableProperty.Create(propertyName: nameof(ViewChanged), returnType: typeof(bool), declaringType: typeof(ExpandableCellView), defaultValue: false,
                defaultBindingMode: BindingMode.OneWayToSource);

        public bool Checked
        {
            get => (bool)GetValue(CheckedProperty);
            set => SetValue(CheckedProperty, value);
        }

        public bool DrawLine
        {
            get => (bool)GetValue(DrawLineProperty);
            set => SetValue(DrawLineProperty, value);
        }

        public ContentView ExpandedView
        {
            get => (ContentView)GetValue(ExpandedViewProperty);
            set => SetValue(ExpandedViewProperty, value);
        }

        public string Heading
        {
            get => (string)GetValue(HeadingProperty);
            set => SetValue(HeadingProperty, value);
        }
        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public bool ViewChanged
        {
            get => (bool)GetValue(ViewChangedProperty);
            set => SetValue(ViewChangedProperty, value);
        }

        /// <summary>
        /// The icon and visibility start in the collapsed state because each tap flips both rather
        /// than setting them from a shared flag.
        /// </summary>
        public ExpandableCellView()
        {
            InitializeComponent();
            icon.Text = Icomoon.NavDown;
            mainCV.IsVisible = false;
        }

        /// <summary>
        /// The sender is cast to Grid, so this handler must only be attached to a Grid. It shrinks
        /// the Grid to 0.97 over 50 ms, swaps the icon, and restores the scale over another 50 ms.
        /// Only after that does the content toggle, about 100 ms after the tap.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // ConfigureAwait(true) resumes on the captured UI context, so the view updates that
            // follow run on that thread.
            await ((Grid)sender).ScaleTo(0.97, 50, Easing.SinIn).ConfigureAwait(true);

            // Any icon text other than NavDown also becomes NavDown.
            icon.Text = icon.Text == Icomoon.NavDown ? Icomoon.NavUp : Icomoon.NavDown;
            await ((Grid)sender).ScaleTo(1, 50, Easing.SinOut).ConfigureAwait(true);
            mainCV.IsVisible = !mainCV.IsVisible;
            // This is true after a tap that expands the row and false after one that collapses it.
            ViewChanged = mainCV.IsVisible;
        }
    }
}
