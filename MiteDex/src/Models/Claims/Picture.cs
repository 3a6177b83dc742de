/*
 * Claim photo record that carries the image bytes and the ids linking it to a claim report.
 * GetModel shapes it into a payload for saving or deleting.
 */
using System;
using MiteDex.Helper;
using MiteDex.Interfaces.Internal;
using MiteDex.ViewModels.TabClaims;
using Xamarin.Forms;

namespace MiteDex.Models.Claims
{
    public class Picture : IClaimItem, IPhoto
    {
        public string FileName { get; set; }

        public Guid Id { get; set; } = Tools.NewGuid;

        public ImageSource Image { get; set; }

        public Guid ParentId { get; set; }

        public byte[] Photo { get; set; }

        public Guid ReportNumber { get; set; }

        public string Type { get; set; }

        public object GetModel(bool toDelete = false)
        {
            // With toDelete true, only Id and ReportNumber are sent, so a delete carries no image
            // bytes.
            return toDelete
                ? new { Id, ReportNumber }
                : new { FileName, Photo, Type, Id, ParentId, ReportNumber };
        }

        /// <summary>
        /// ReportNumber comes from NewClaimVM.claimReportNumber, not from this picture's own
        /// ReportNumber.
        /// </summary>
        internal Picture GetPitureIdModel() => new Picture { Id = Id, ReportNumber = NewClaimVM.claimReportNumber };
    }
}
