/*
 * Metadata for one file attached to a policy: its id and name, the UTC time it was attached, the
 * adding user's id and type, and an untyped kind.
 */
using System;

namespace MiteDex.Models.InsuredPortal
{
    public class PolicyAttachment
    {
        public int AttachmentId { get; set; }
        public DateTime AttachmentTimeUtc { get; set; }
        public object AttachmentType { get; set; }
        public int AttachmentUserId { get; set; }
        public string AttachmentUserType { get; set; }
        public string Name { get; set; }
    }
}
