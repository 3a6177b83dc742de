using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace MiteDex.Helper.TriggerActions
{
    public class ColorAction : TriggerAction<VisualElement>
    {
        public Color Color { get; set; }

        public Color NewColor { get; set; }

        public int Value { get; set; }
        /// <summary>
        /// Runs on a worker task and returns at once; the trigger does not wait for the flash. The
        /// colour itself is set on the main thread.
        /// </summary>
        protected override void Invoke(VisualElement sender) => Task.Run(async () =>
                                                            {
                                                                // Only StackLayout senders flash: Color for 500 ms,
                                                                // then back to the default background.
                                                                if (sender is StackLayout stackLayout)
                                                                {
                                                                    MainThread.BeginInvokeOnMainThread(() => stackLayout.BackgroundColor = Color);
                                                                    await Task.Delay(500).ConfigureAwait(false);
                                                                    MainThread.BeginInvokeOnMainThread(() => stackLayout.BackgroundColor = Color.Default);
                                                                }
                                                            });
    }
}
