/*
 * Plain data for one e-signature package: agreement and attachment identifiers, the policy id and
 * image number, the signing state, a validity flag, and untyped participant and task arrays.
 */
using System;

namespace MiteDex.Models.InsuredPortal
{
    public class ESignaturePackage
    {
        public string AgreementId { get; set; }
        public int AttachmentId { get; set; }
        public string AttachmentName { get; set; }
        public DateTime DateAdded { get; set; }
        public string DescriptionBlock { get; set; }
        public bool HasDiamondTask { get; set; }
        public string Id { get; set; }
        public object[] ParticipantsInfo { get; set; }
        public int PolicyId { get; set; }
        public int PolicyImageNum { get; set; }
        public string PolicySigningState { get; set; }
        public object[] PolicyTasks { get; set; }
        public bool ValidTime { get; set; }
    }
}
