/*
 * Shows one claim Picture. When AllowDeleteOnService is set, a Picture passed to GenericAction is
 * deleted on the service in the background, and on success it is removed from ListVM and the page
 * is popped.
 */
using System.Threading.Tasks;
using MiteDex.Helper;
using MiteDex.Models.Claims;
using Xamarin.Forms;

namespace MiteDex.ViewModels.TabClaims
{
    public class ImageViewVM : FormVM
    {
        public bool AllowDeleteOnService { get; internal set; }
        public INavigation CurrentContentPageNavigation { get; internal set; }
        public ListVM ListVM { get; set; }

        public Picture Picture { get => Get<Picture>(); set => Set(value); }

        public ImageViewVM()
        {

        }

        public override void GenericAction(object obj)
        {
            if (obj is Picture && AllowDeleteOnService)
                Task.Run(() => DeleteOnServer());
        }

        private async Task DeleteOnServer()
        {
            await Task.Delay(1).ConfigureAwait(false);

            // ListVM and CurrentContentPageNavigation must both be set beforehand.
            if (CallService(() => InsuredPortalService.RemovePhoto(Picture.GetModel(true))))
            {
                ListVM.Delete();
                Tools.TryPopPage(CurrentContentPageNavigation);
            }
        }
    }
}
