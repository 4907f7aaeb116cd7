/*
 * Holds one message thread's identifiers, timestamp, participants and messages. ParseFackbookId
 * and ParseMessageId fill the identifiers through FacebookMessageHelper. ParseMessageId sets
 * ThreadId from the URL parameter only when ThreadId is still empty, so calling ParseFackbookId
 * first lets its thread id win. AddOrUpdateParticipant merges participant records into
 * Participants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvraTro.DataSource.FacebookDS.DataObjects;

namespace EvraTro.DataSource.FacebookDS
{
    public class FacebookThreadMessage
    {
        /// <summary>
        /// Participants and Participant start as empty objects, so callers can add to them without
        /// null checks.
        /// </summary>
        public FacebookThreadMessage()
        {
            Participants = new List<ParticipantInfo>();
            Participant = new ParticipantInfo();
        }

        public string OtherUserFackbookId { get; set; }

        public string ThreadId { get; set; }

        public string GroupName { get; set; }

        public DateTime Timestamp { get; set; }

        public string MessageUrlParameter { get; set; }

        public bool HasParticipants { get; set; }

        public List<ParticipantInfo> Participants { get; set; }

        public ParticipantInfo Participant { get; set; }

        public List<FacebookMessageContent> Messages { get; set; }

        public void ParseFackbookId(string id)
        {
            var results = FacebookMessageHelper.ParseFackbookId(id);
            OtherUserFackbookId = results.Item1;
            ThreadId = results.Item2;
        }

        /// <summary>
        /// Looks for a match by id, then by name, then by additionalValue, trying each only when it
        /// is nonempty; the first hit is used. For example, an existing {Id=null, Name="Ann"} plus
        /// a call ("42", "Ann") finds no id match, matches on name, and gets Id "42".
        /// </summary>
        public void AddOrUpdateParticipant(string id, string name, string additionalValue = null)
        {
            ParticipantInfo p = null;
            if (!string.IsNullOrEmpty(id))
            {
                p = Participants.FirstOrDefault(a => a.Id != null && a.Id == id);
            }

            if (p == null && !string.IsNullOrEmpty(name))
            {
                p = Participants.FirstOrDefault(a => a.Name != null && a.Name == name);
            }

            if (p == null && !string.IsNullOrEmpty(additionalValue))
            {
                p = Participants.FirstOrDefault(a => a.AdditionalValue != null && a.AdditionalValue == additionalValue);
            }

            // With no match a new entry is added, even when all three values are empty.
            if (p == null)
            {
                Participants.Add(new ParticipantInfo
                {
                    Id = id,
                    Name = name,
                    AdditionalValue = additionalValue
                });
                return;
            }

            // Only nonempty values overwrite, so a later call with fewer details never blanks
            // known fields.
            if (!string.IsNullOrEmpty(id)) p.Id = id;
            if (!string.IsNullOrEmpty(name)) p.Name = name;
            if (!string.IsNullOrEmpty(additionalValue)) p.AdditionalValue = additionalValue;

        }

        public void ParseMessageId(string href)
        {
            MessageUrlParameter = FacebookMessageHelper.ParseMessageUrlParameters(href);
            if (string.IsNullOrEmpty(ThreadId))
                ThreadId = FacebookMessageHelper.ExtractThreadId(MessageUrlParameter);
        }
        public override string ToString()
        {
            return $"ThreadId:{ThreadId} OtherUserFackbookId:{OtherUserFackbookId}  Timestamp:{Timestamp} MessageUrlParameter:{MessageUrlParameter}";
        }

    }
}
