using System.Timers;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;
using MiteDex.Models;
using MiteDex.Services;


namespace MiteDex
{
    /// <summary>
    /// Application
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:MiteDex.App"/> class.
        /// </summary>
        public App()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Template that shows its content inside a frame styled from the theme resources.
        /// </summary>
        internal static ControlTemplate CreateFramedContentTemplate()
        {
            // The factory runs once per templated control, so each one gets its own frame and
            // presenter.
            return new ControlTemplate(() =>
            {
                var frame = new Frame();
                // Dynamic resources let the frame restyle when the theme dictionaries change at
                // runtime.
                frame.SetDynamicResource(VisualElement.StyleProperty, "G_Frame");

                var presenter = new ContentPresenter();
                // Background and padding are set on the presenter, so they apply inside the
                // frame's own style.
                presenter.SetDynamicResource(VisualElement.BackgroundColorProperty, "M_Background");
                presenter.SetDynamicResource(Layout.PaddingProperty, "Thickness");

                frame.Content = presenter;
                return frame;
            });
        }
    }
}
