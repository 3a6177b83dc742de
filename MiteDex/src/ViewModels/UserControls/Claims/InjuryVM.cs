/*
 * A passenger variant for injured persons that starts with Injured true and titles itself
 * "Person".
 */
using MiteDex.Helper;
using MiteDex.Models;
using MiteDex.Models.InsuredPortal;


namespace MiteDex.ViewModels.UserControls.Claims
{
    public class InjuryVM : PassengerVM
    {
        public InjuryVM() : base()
        {
            Injured = true;
        }

        public override string Icon => Icomoon.User1;

        public override string GetTitle()
        {
            return "Person";
        }
    }
}
