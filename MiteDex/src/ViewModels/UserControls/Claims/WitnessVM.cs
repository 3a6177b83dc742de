/*
 * Person entry titled "Witness", with the same icon, fields and edit-copy behaviour as PersonVM.
 */
using MiteDex.Helper;
namespace MiteDex.ViewModels.UserControls.Claims
{
	public class WitnessVM : PersonVM
	{
		public override string Icon => Icomoon.User;
		public override string GetTitle()
		{
			return "Witness";
		}

		public WitnessVM()
		{
		}
	}
}
