using MiteDex.Views.UserControls.ContentViews.Reusable;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MiteDex.Helper.MarkupExtensions
{
    [ContentProperty(nameof(Constant))]
    public class LayoutExtension : IMarkupExtension<double>
    {
        public int Constant { get; set; }
        public object Constraint { get; set; }

        public bool Height { get; set; }

        public string Parameter { get; set; }

        /// <summary>
        /// Three modes: list height from a FrameCell, button height from font size plus padding, or
        /// Constant below the status bar.
        /// </summary>
        public double ProvideValue(IServiceProvider serviceProvider)
        {
            if (Parameter == "ListViewSize")
            {
                if (Constraint is FrameCell frameCell)
                {
                    // About 2.85 rows, e.g. a 60-unit cell gives 171.
                    return 2.85 * frameCell.Height;

                }
                // Gives 0 when the constraint is not a FrameCell.
                return 0;
            }
            else if (Height)
            {
                if (Constraint is Thickness thickness)
                {
                    // Large adds the full vertical thickness of Constraint. Medium and the default
                    // add half the shared padding, e.g. Top and Bottom of 10 add 10.
                    if (Parameter == "Large")
                        return Tools.Appdouble["Font_Medium"] + (thickness.Bottom + thickness.Top);
                }
                var padding = Tools.AppThickness["Thickness"]; // the padding for button should be the same as the padding that is applied to it center within its parent
                if (Parameter == "Medium")
                    return Tools.Appdouble["Font_Medium"] + (padding.Bottom + padding.Top) / 2;
                
                // apply default
                return Tools.Appdouble["Font_Small"] + (padding.Bottom + padding.Top) / 2;
            }
            else return AppHelper.StatusBarHeight + Constant;// status bar height will always be added into layout constraint to avoid being overlapped
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => throw new NotSupportedException();
    }
}
