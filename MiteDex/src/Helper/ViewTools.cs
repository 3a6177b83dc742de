/*
 * Extension helpers for controls whose behavior differs between Android and other platforms.
 */
using MiteDex.Interfaces.External;
using MiteDex.Interfaces.Internal;
using MiteDex.Services;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace MiteDex.Helper
{
	public static class ViewTools
	{
		private static readonly ILog _Log = LoggerService.GetLog(nameof(ViewTools));

		public static void Open(this Picker picker, [CallerMemberName]string caller = null)
		{
			try
			{
				// On Android the picker opens through the platform effects service with a
				// translated cancel label; elsewhere focusing it opens it.
				if (Tools.IsAndroid)
				{
					DependencyService.Get<IEffects>().OpenPicker(picker, "L_Cancel".Translate());
				}
				else
				{
					picker.Focus();
				}
			}
			catch (Exception e)
			{
				_Log.Error($"Unable to open picker. Last call: {caller}", null, null, e);
			}
		}

		public static void ScrollToPosition(this CarouselView carouselView, int index)
		{
			carouselView.ScrollTo(index, -1, Xamarin.Forms.ScrollToPosition.MakeVisible, false);

			// Outside Android, Position is also set after scrolling so it matches index.
			if (!Tools.IsAndroid)
			{
				carouselView.Position = index;
			}
		}
	}
}
