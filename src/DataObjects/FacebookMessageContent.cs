/*
 * Holds one message's display data: the sender, text, time and attachments. The attachment list is
 * created on first read, so it is never null. ParseMessageId sets MessageId from a raw id through
 * FacebookMessageHelper. It logs an info line when the result is null or empty.
 */
using System;
using System.Collections.Generic;

namespace EvraTro.DataSource.FacebookDS.DataObjects
{
    public class FacebookMessageContent
    {
        public string MessageId { get; set; }
        public string FromImageUrl { get; set; }
        public string FromName { get; set; }
        public string FromId { get; set; }
        public bool HasAttachments { get; set; }
        public DateTime Timestamp { get; set; }
        public string HtmlText { get; set; }

        private List<FbAttachment> _attachments;

        /// <summary>
        /// Attachments are files from third party sites e.g.: post etc
        /// </summary>
        public List<FbAttachment> Attachments
        {
            // Getter-only, so callers add to this list but cannot swap it; HasAttachments is a
            // separate flag and is not updated from the list.
            get { return _attachments ?? (_attachments = new List<FbAttachment>()); }
        }

        public void ParseMessageId(string id)
        {
            // MessageId is overwritten even when extraction fails, so after a failed parse the raw
            // id survives only in the log line.
            MessageId = FacebookMessageHelper.ExtractMessageId(id);
            if (string.IsNullOrEmpty(MessageId))
            {
                Zalvetor.Logger.LoggerService.WriteInfo("FacebookMessageContent - id :'{0}' parse error", id);
            }
        }

        public override string ToString()
        {
            return string.Format("MessageId:{0} Name: {1} has attachment:{2} Timestamp:{3}", MessageId, FromName, HasAttachments, Timestamp);
        }
    }
}
