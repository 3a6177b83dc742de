/*
 * Insured vehicle model that serves as both a picker option and a list row. Its display strings
 * are built from year, make and model, plus translated lienholder and towing labels.
 */
using System;
using MiteDex.Interfaces.Internal;

namespace MiteDex.Models.InsuredPortal
{
    public class Vehicle: IPicker, IListItem
    {
        public object AdditionalInterest { get; set; }

        public object AntiTheft { get; set; }

        public string AutomationId { get; set; } = "ListItem_Vehicle";

        public VMetalData BodyType { get; set; }

        public Enum ComColDeductible { get; set; }

        /// <summary>
        /// For example, Year 2018 with make and model descriptions "A" and "B" gives "2018 A B". A
        /// null make or model leaves an empty slot between the spaces.
        /// </summary>
        public string DisplayName => $"{Year} {Make?.Description} {Model?.Description}";

        public string Icon { get; set; } 

        public int Id { get; set; }

        public string Identifier { get; set; }

        /// <summary>
        /// Empty only when make and model are both null and Year is 0; other fields are not
        /// checked.
        /// </summary>
        public bool IsEmpty => Make == null && Model == null && Year == 0;

        public Lienholder Lienholder { get; set; }

        /// <summary>
        /// Falls back to the translated L_N_A text when there is no lienholder.
        /// </summary>
        public string LienholderToString => Lienholder == null ? Helper.Tools.Translate("L_N_A") : Lienholder.Name;

        public VMetalData Make { get ; set; }

        public VMetalData Model { get; set; }

        public int OdometerReading { get; set; }

        public object Ownership { get; set; }

        public bool PhotoDiscount { get; set; }

        public Enum Rental { get; set; }

        public bool SafetyEquipment { get; set; }

        public VMetalData Symbol { get; set; }

        public bool Towing { get; set; }
        /// <summary>
        /// Recomputed on each read, so it follows changes to Towing and to the current translation.
        /// </summary>
        public string TowingString => Towing ? Helper.Tools.Translate("L_Yes") : Helper.Tools.Translate("L_No");

        public Enum UMPDDeductible { get; set; }

        public Enum UMPDLimit { get; set; }

        public Enum VehicleUse { get; set; }

        public string VIN { get; set; }

        public int Year { get; set; }
    }
}
