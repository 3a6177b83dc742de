/*
 * Passenger entry in a claim that adds an injury flag and description to the inherited person
 * data. Save and SetObjectForView copy these two values to and from ActualVM, then let the base
 * handle its own fields.
 */
using MiteDex.Helper;
using MiteDex.Models.InsuredPortal;
using MiteDex.Enums;
using System;

using static MiteDex.Helper.Tools;

namespace MiteDex.ViewModels.UserControls.Claims
{
    public class PassengerVM : PersonVM
    {
        public PassengerVM(Guid parentId = new Guid()) : base(parentId) { }

        public string Description
        {
            get => Get<string>();
            set => Set(value);
        }

        public override string Icon => Icomoon.User1;

        public bool Injured
        {
            get => Get(false);
            set
            {
                // Any real toggle of Injured wipes Description, so earlier text does not carry
                // over into the other state.
                if (Set(value))
                {
                    Description = string.Empty;
                }
            }
        }

        public override object GetModel()
        {
            //parent id added for child objects
            return new { Id, ParentId, AddressInfo, NameInfo, Injured, Description }; 
        }

        public override string GetTitle()
        {
            return "Passenger";
        }

        public override void Save()
        {
            // ActualVM must be a PassengerVM or subtype; otherwise the cast yields null and the
            // next line throws.
            var item = ActualVM as PassengerVM;

            item.Injured = Injured;
            item.Description = Description;

            base.Save();
        }

        public override void SetObjectForView()
        {
            var item = ActualVM as PassengerVM;

            // Setting Injured can clear Description, so Description has to be assigned after it.
            Injured = item.Injured;
            Description = item.Description;

            base.SetObjectForView();
        }

        public override void StringAction(string str)
        {
            // Only "INJURED" is handled; any other string is ignored.
            switch (str)
            {
                case "INJURED":
                    Injured = !Injured;
                    break;
            }
        }
    }
}
