/*
 * A trigger action that slides and shrinks a Frame to open a side menu, or restores it to close
 * the menu. It acts only while the static StartAnimation is true. The animated frame is kept in a
 * static field shared by all instances, so a close started from a MenuView animates whichever
 * frame was stored last.
 */
using System;
using System.Threading.Tasks;
using MiteDex.Views.UserControls.ContentViews.Menu;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MiteDex.Helper.TriggerActions
{
    public class Animation : TriggerAction<VisualElement>
    {
        public static bool StartAnimation { get; set; }

        public bool Flag { get; set; }
        private double _ScreenWidth => Xamarin.Forms.Application.Current.MainPage.Width;
        static Frame _animateObject { get; set; }
        protected override async void Invoke(VisualElement sender)
        {
            if (StartAnimation)
            {
                if (sender is Frame frame)
                {
                    _animateObject = frame;
                    if (Flag) await MainThread.InvokeOnMainThreadAsync(OpenMenu);
                    else await MainThread.InvokeOnMainThreadAsync(CloseMenu);
                }

                // For a RelativeLayout sender, its parent Frame is always opened whatever Flag
                // says.
                if (sender is RelativeLayout relativeLayout)
                {
                    _animateObject = relativeLayout.Parent as Frame;
                    await MainThread.InvokeOnMainThreadAsync(OpenMenu);
                }
                else if (sender is MenuView)
                {
                    await MainThread.InvokeOnMainThreadAsync(CloseMenu);
                }
            }
        }

        private async Task CloseMenu()
        {
            try
            {
                // ScaleTo is not awaited, so the scale and the slide back to zero run together
                // over the same 150 ms.
                _animateObject.ScaleTo(1, 150);
                await _animateObject.TranslateTo(0, 0, 150, Easing.SinIn).ConfigureAwait(false);
            }
            catch (Exception) { }
        }

        private async Task OpenMenu()
        {
            try
            {
                // Example: a page 400 wide moves the frame 140 to the right while it shrinks to
                // 0.6.
                _animateObject.ScaleTo(0.6, 150);
                await _animateObject.TranslateTo(_ScreenWidth * 0.35, 0, 150, Easing.SinIn).ConfigureAwait(false);
            }
            catch (Exception) { }
        }
    }

}
