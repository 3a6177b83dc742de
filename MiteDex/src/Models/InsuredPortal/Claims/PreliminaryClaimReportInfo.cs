/*
 * Data holder for a preliminary claim report: policy, accident time and place, police details, an
 * optional additional submitter, and untyped lists of injuries, other vehicles and witnesses.
 */
using System;
using System.Collections.Generic;

namespace MiteDex.Models.InsuredPortal.Claims
{
    public class PreliminaryClaimReportInfo
    {
        /// <summary>
        /// Typed as object, like InsuredVehicleInfo, so any shape of data is accepted without
        /// checks.
        /// </summary>
        public object AccidentInfo { get; set; }

        public string AdditionalNameOfSubmitter { get; set; }

        public string AdditionalSubmitterEmailAddress { get; set; }

        public string AdditionalSubmitterPhoneNumber { get; set; }

        public string AdditionalSubmitterRelationship { get; set; }

        public DateTime DateTimeOfAccidentOrLoss { get; set; }

        public string DescriptionOfEvent { get; set; }

        public Guid Id { get; set; }

        public bool InjuriesClaimed { get; set; }

        /// <summary>
        /// The three lists start empty, so items can be added without a null check unless a caller
        /// assigns null.
        /// </summary>
        public IList<object> Injuries { get; set; } = new List<object>();

        public object InsuredVehicleInfo { get; set; }

        public string Location { get; set; }

        public string Model { get; set; }

        public IList<object> OtherVehicleInfos { get; set; } = new List<object>();

        public string PoliceDepartmentName { get; set; }

        public bool PoliceOnScene { get; set; }

        public string PoliceReportNumber { get; set; }

        public string PolicyNumber { get; set; }

        public IList<object> Witnesses { get; set; } = new List<object>();
    }
}
