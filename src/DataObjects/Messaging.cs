using System;
using System.Collections.Generic;
using EvraTro.DataSource.FacebookDS.Enums;
using EvraTro.DataSource.SdkCommon.Domain;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;

namespace EvraTro.DataSource.FacebookDS.DataObjects
{
    /// <summary>
    /// A conversation: To holds its members, and Messages its messages and call notices in order.
    /// </summary>
    public class FacebookThread : TranslatedObject
    {
        public string GroupName { get; set; }
        public List<TranslatedMember> To { get; set; } = new List<TranslatedMember>();
        public List<FacebookMessage> Messages { get; set; } = new List<FacebookMessage>();
    }

    /// <summary>
    /// A message, or a call notice when Category is Calls. Files are the files already saved for
    /// it, Attachments the attachments it names.
    /// </summary>
    public class FacebookMessage : TranslatedObject
    {
        public DateTimeOffset? Date { get; set; }
        public TranslatedMember From { get; set; }
        public string Body { get; set; }
        public CategoryType Category { get; set; }
        public FbAttachment ExtensibleAttachment { get; set; }
        public List<AddFileResult> Files { get; set; } = new List<AddFileResult>();
        public List<FbAttachment> Attachments { get; set; } = new List<FbAttachment>();
    }

    /// <summary>
    /// A file or link attached to a message, post or comment. AddFileResult is set once the file
    /// is saved.
    /// </summary>
    public class FbAttachment : TranslatedObject
    {
        public string Url { get; set; }
        public string Ext { get; set; }
        public string FileName { get; set; }
        public FileTypes FileType { get; set; }
        public AddFileResult AddFileResult { get; set; }
        public ExtensibleAttachmentType Type { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public GeoDataDto Location { get; set; }
    }

    public class ParticipantInfo
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string AdditionalValue { get; set; }
    }
}
