namespace MiteDex.Views.Misc {
    public partial class IDCardPage : global::Xamarin.Forms.ContentPage {
        private static readonly MiteDex.Interfaces.Internal.ILog _Log = MiteDex.Services.LoggerService.GetLog("IDCardPage");
    }
}
