/*
 * A trigger action that runs one of three effects named by a string Parameter. EntryAnimation
 * scales the view, EntryFocus focuses it, and ClickedAnimation highlights or resets a tab. For a
 * tab, a Scale above 1 selects it and any other Scale deselects it.
 */
using Xamarin.Forms;
using MiteDex.Interfaces.Internal;
using MiteDex.Services;
using MiteDex.Helper.Converters;
using MiteDex.Views.UserControls.ContentViews.Reusable;
using Tab = MiteDex.Views.UserControls.ContentViews.Reusable.Tab;

namespace MiteDex.Helper.TriggerActions
{
    public class ScaleAction : TriggerAction<VisualElement>
    {
        readonly static ILog _Log = LoggerService.GetLog(nameof(ScaleAction));

        /// <summary>
        /// Static and shared by all instances, so every deselected tab goes back to a zero margin.
        /// </summary>
        static Thickness _initialMargin = new Thickness(0);
        
        public Color BackgroundColor { get; set; } = Color.Default;

        [TypeConverter(typeof(EasingConverter))]
        public Easing Easing { get; set; }

        public double Opacity { get; set; }

        public object Parameter { get; set; }

        public double Scale { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// A non-string Parameter, a sender that isn't a View, or an unknown name does nothing.
        /// </summary>
        protected override void Invoke(VisualElement sender)
        {
            if (Parameter is string text)
            {
                if (sender is View view)
                {
                    switch (text)
                    {
                        case "EntryAnimation":
                            EntryAnimation(view);
                            break;
                        case "EntryFocus":
                            EntryFocus(view);
                            break;
                        case "ClickedAnimation":
                            // The sender must be a StackLayout. This cast sits outside the try in
                            // ClickedAnimation, so a failure there is not logged.
                            ClickedAnimation((StackLayout)view);
                            break;
                    }
                }
            }
        }

        #region Methods

        private void EntryFocus(View view) => view.Focus();

        private void ClickedAnimation(StackLayout stack)
        {
            try
            {
                // Acts only when the first child is itself a StackLayout. The stack's parent must
                // be a Tab, and a failed cast is caught and logged.
                if (stack.Children.Count > 0)
                {
                    if (stack.Children[0] is StackLayout stackLayout)
                    {
                        var frame = (Tab)stack.Parent;
                        if (Scale > 1)
                        {
                            // Details gets -1 on the right, Billing on both sides and Claims on
                            // the left. Other names keep their current margin.
                            switch(frame.Current)
                            {
                                case "Details":
                                    frame.Margin = new Thickness(0,0,-1,0); break;
                                case "Billing":
                                    frame.Margin = new Thickness(-1,0,-1,0); break;
                                case "Claims":
                                    frame.Margin = new Thickness(-1,0,0,0); break;
                            }
                            SetTabAnimation(stack, stackLayout, frame);
                        }
                        else
                        {
                            frame.Margin = new Thickness(0);
                            RemoveTabAnimation(stack, stackLayout, frame);
                        }
                    }

                }
            }
            catch (System.Exception e)
            {
                _Log.Error("ScaleAction;ClickedAnimation", null, null, e, "ClickedAnimation");
            }
        }

        /// <summary>
        /// Runs over 250 ms, using the Easing parsed from XAML through EasingConverter.
        /// </summary>
        private void EntryAnimation(View view) => view.ScaleTo(Scale, 250, Easing);

        /// <summary>
        /// The animations are not awaited, so the corner, margin and colour change at once while
        /// the icon and frame settle.
        /// </summary>
        void RemoveTabAnimation(StackLayout stack, StackLayout childStack, Frame frame)
        {
            childStack.Children[0].ScaleTo(1, 100, Easing.BounceIn);
            frame.TranslateTo(0, 0, 250, Easing.SpringIn);
            frame.CornerRadius = 0;
            stack.Margin = _initialMargin;
            // Setting the resource on the stack updates every child that binds G_DynamicColor as a
            // dynamic resource.
            stack.Resources["G_DynamicColor"] = Tools.AppColor["G_MediumGray"];
        }

        void SetTabAnimation(StackLayout stack, StackLayout childStack, Frame frame)
        {
            // Example: a Left of 8 lifts the frame to y = -8 and gives the stack a margin of 8.
            var padding = Tools.AppThickness["Horizontal_Thickness_Small"]; // the thickness before and after the tab
            childStack.Children[0].ScaleTo(Scale, 100, Easing.BounceOut);
            frame.TranslateTo(0, -padding.Left, 250, Easing.SpringOut);
            frame.CornerRadius = Tools.AppInt["CornerRadius"];
            stack.Margin = padding;
            stack.Resources["G_DynamicColor"] = Color.White;
        }

        #endregion
    }
}
