/*
 * A XAML markup extension that turns a named thickness resource into a Thickness with the status
 * bar height added. Parameter chooses which sides are kept.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace MiteDex.Helper.MarkupExtensions
{
    [ContentProperty(nameof(Constraint))]
    public class ThicknessExtension : IMarkupExtension<Thickness>
    {
        public object Constraint { get; set; }

        public string Parameter { get; set; }

        public Thickness ProvideValue(IServiceProvider serviceProvider)
        {
            // Only a DynamicResource constraint is handled. Anything else returns default, which
            // is a zero thickness.
            if (Constraint is DynamicResource dynamicResource)
            {
                var thickness = Tools.AppThickness[dynamicResource.Key];
                switch(Parameter)
                {
                    // MASTERPAGE_MENU keeps only the top, NOTIFICATION_BOTTOM keeps only the
                    // bottom, and other values keep all four sides. Example: a resource Top of 10
                    // with a status bar of 20 gives a top of 30.
                    case "MASTERPAGE_MENU":
                        return GetThickness(0, thickness.Top + AppHelper.StatusBarHeight, 0, 0);
                    case "NOTIFICATION_BOTTOM":
                        return GetThickness(0, 0, 0, thickness.Bottom + AppHelper.StatusBarHeight);
                    default:
                        return GetThickness(thickness.Left, thickness.Top + AppHelper.StatusBarHeight, thickness.Right, thickness.Bottom);
                }
            }
            return default;
        }

        /// <summary>
        /// Only the typed ProvideValue above is supported.
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => throw new NotSupportedException();
        
        Thickness GetThickness(double left, double top, double right, double bottom) => new Thickness(left, top, right, bottom);
    }
}
