/*
 * Converts Facebook threads, messages and attachments into CloudAnalyzer models through AutoMapper
 * value resolvers. CustomParticipantsResolver builds the conversation's participants from the
 * thread's To list. The message and call resolvers then look up authors and call senders in
 * destination.Participants, so they need that list filled before they run. Both read the
 * "Category" item from the resolution context to decide whether to produce anything, and they read
 * the "User" item to work out ownership and call direction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AutoMapper;
using CloudAnalyzer.Models;
using DataSources.Common.AutoMapper;
using EvraTro.DataSource.FacebookDS.DataObjects;
using EvraTro.DataSource.FacebookDS.Enums;
using EvraTro.DataSource.FacebookDS.Helpers;
using EvraTro.DataSource.SdkCommon.Helpers;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;

namespace EvraTro.DataSource.FacebookDS
{
    public partial class FacebookMapperProfile : Profile
    {
    }

    /// <summary>
    /// Builds a message's text from its body plus any extensible attachment title and description.
    /// </summary>
    internal class MapTextMessage : IValueResolver<FacebookMessage, CaMessage, string>
    {
        public string Resolve(FacebookMessage source, CaMessage destination, string destMember, ResolutionContext context)
        {
            // The body is separated from the attachment title or description by "\r". The title
            // and description each end in "\r", so a body "hi" and title "T" give "hi\rT\r".
            var messageText = "";

            if (!string.IsNullOrEmpty(source.Body))
            {
                // Adding the null-conditional title and description gives "" when both are missing
                // or the attachment is null, so no separator is added then: a body "hi" with no
                // attachment gives just "hi".
                messageText += source.Body + (string.IsNullOrEmpty(source.ExtensibleAttachment?.Title + source.ExtensibleAttachment?.Description) ? "" : "\r");
            }

            if (source.ExtensibleAttachment != null)
            {
                if (!string.IsNullOrEmpty(source.ExtensibleAttachment.Title))
                {
                    messageText += $"{source.ExtensibleAttachment.Title}\r";
                }

                if (!string.IsNullOrEmpty(source.ExtensibleAttachment.Description))
                {
                    messageText += $"{source.ExtensibleAttachment.Description}\r";
                }
            }

            return messageText;
        }
    }

    /// <summary>
    /// Picks a file type in order of precedence: an explicit FileType, then the Ext field, then the
    /// extension taken from the Url, and otherwise None.
    /// </summary>
    internal class ItemTypeToCaFileTypeResolver : IValueResolver<FbAttachment, CaFileInfo, FileTypes>
    {
        public FileTypes Resolve(FbAttachment source, CaFileInfo destination, FileTypes destMember,
            ResolutionContext context)
        {
            if (source.FileType != FileTypes.None)
            {
                return source.FileType;
            }

            if (!string.IsNullOrEmpty(source.Ext))
            {
                return ExtensionHelper.GetFileTypes(source.Ext);
            }

            if (source.Url != null)
            {
                if (source.Url.Contains("?"))
                {
                    // The query string is cut off first so it doesn't end up in the extension:
                    // "a/b.jpg?s=1" becomes "a/b.jpg", and Path.GetExtension gives ".jpg".
                    var extensionPart = source.Url.Split('?')[0];
                    return ExtensionHelper.GetFileTypes(Path.GetExtension(extensionPart).GetExt());
                }

                return ExtensionHelper.GetFileTypes(Path.GetExtension(source.Url).GetExt());
            }

            return FileTypes.None;
        }
    }

    internal class CallToCaCallResolver : IValueResolver<FacebookThread, CaConversation, IEnumerable<CaCall>>
    {
        /// <summary>
        /// Held on the resolver instance. Every call added by Resolve is appended here, and the
        /// same list object is returned.
        /// </summary>
        private IList<CaCall> caCalls = new List<CaCall>();

        /// <summary>
        /// Overwrites the fields of a call already mapped from a message, then appends it to
        /// caCalls. Duration is set only when both times are known, so a start at 10:00 and an end
        /// at 10:05 give five minutes.
        /// </summary>
        private void AddCall(CaCall caCall, CaParticipant callSender, CallType callType, DateTimeOffset? callStartTime,
            DateTimeOffset? callEndTime, MediaType callMediaType, string callUserId)
        {
            caCall.Sender = callSender;
            caCall.Type = callType;
            caCall.CallStart = callStartTime;
            caCall.CallEnd = callEndTime;
            caCall.MediaType = callMediaType;

            if (callEndTime != null && callStartTime != null)
            {
                caCall.Duration = caCall.CallEnd.Value - caCall.CallStart.Value;
            }

            caCall.UserId = callUserId;
            caCalls.Add(caCall);
        }

        public IEnumerable<CaCall> Resolve(FacebookThread source, CaConversation destination,
            IEnumerable<CaCall> destMember, ResolutionContext context)
        {
            var categories = context.GetItem<IList<CategoryType>>("Category");

            // When calls aren't among the requested categories, the list comes back with nothing
            // new added.
            if (source.Messages == null || !categories.Contains(CategoryType.Calls))
            {
                return caCalls;
            }

            // These locals carry state across messages, because in a group thread one call spans
            // several messages (start, joins, end).
            var caCall = new CaCall();
            DateTimeOffset? callStartTime = null;
            DateTimeOffset? callEndTime = null;
            CaParticipant callSender = null;
            var mediaType = MediaType.Other;
            var callType = CallType.None;
            var callUserId = "";
            var joinMessages = 0;
            FacebookMessage callMessage = null;
            bool messageProcessed = false;

            foreach (var message in source.Messages)
            {
                if (message.Category == CategoryType.Calls)
                {
                    callMessage = message;

                    if (callSender == null)
                    {
                        // The sender comes from the first call message of each call, matched
                        // case-insensitively on From.Id. It is reset after each call is added.
                        callSender = destination.Participants.FirstOrDefault
                        (p => p.Identifier.Equals(message.From.Id, StringComparison.InvariantCultureIgnoreCase));
                    }

                    if (message.Body.ToLower().Contains("video"))
                    {
                        mediaType = MediaType.Video;
                    }

                    // This check comes after the video check, so a body containing both "video"
                    // and "call" stays MediaType.Video. A body with neither word keeps the
                    // current value.
                    else if (message.Body.ToLower().Contains("call"))
                    {
                        mediaType = MediaType.Call;
                    }

                    //If there are only two participants in the thread list, message dates reflect call time
                    if (destination.Participants.Count() == 2)
                    {
                        callStartTime = message.Date;
                        if (message.Body.ToLower().Contains("miss"))
                        {
                            // A missed-call message sent by the context's "User" counts as Missed;
                            // one sent by anyone else counts as Rejected.
                            callType = context.GetItem<MemberDto>("User").Id == message.From.Id
                                ? CallType.Missed
                                : CallType.Rejected;
                        }
                        else
                        {
                            callType = context.GetItem<MemberDto>("User").Id == message.From.Id
                                ? CallType.Incoming
                                : CallType.Outgoing;
                        }
                    }
                    else //any other number of participants in the thread
                    {
                        // Cleared on every group call message, so a call that has started but not
                        // ended is picked up after the loop.
                        messageProcessed = false;
                        // The keywords are checked in order, so a body containing both "start" and
                        // "end" is treated only as a start.
                        if (message.Body.ToLower().Contains("start"))
                        {
                            callStartTime = message.Date;
                        }
                        else if (message.Body.ToLower().Contains("join"))
                        {
                            joinMessages += 1;
                        }
                        else if (message.Body.ToLower().Contains("end"))
                        {
                            callEndTime = message.Date;
                            //Suppose, when there is only one join message, the call was missed.
                            if (joinMessages > 1)
                            {
                                // For example, start, join, join, end gives joinMessages 2, so the
                                // call counts as answered (Incoming or Outgoing).
                                callType = context.GetItem<MemberDto>("User").Id == message.From.Id
                                ? CallType.Incoming
                                : CallType.Outgoing;
                            }
                            else
                            {
                                callType = context.GetItem<MemberDto>("User").Id == message.From.Id
                                ? CallType.Missed
                                : CallType.Rejected;
                            }
                        }
                    }

                    callUserId = message.From.Id;

                    // A call is emitted for every message in a two-participant thread, or once an
                    // end message closes a group call. callType and callUserId are not reset here;
                    // they are overwritten by the next call.
                    if (destination.Participants.Count() == 2 || callEndTime != null)
                    {
                        // The mapper fills the call's base fields from the message, and AddCall
                        // then sets the values worked out from the loop.
                        caCall = context.Mapper.Map<CaCall>(message);
                        AddCall(caCall, callSender, callType, callStartTime, callEndTime, mediaType, callUserId);

                        callStartTime = null;
                        callEndTime = null;
                        callSender = null;
                        mediaType = MediaType.Other;
                        messageProcessed = true;
                        joinMessages = 0;
                    }
                }
            }

            //The call was created, but no one participant has answered yet
            if (callMessage != null && !messageProcessed)
            {
                caCall = context.Mapper.Map<CaCall>(callMessage);
                // The last call message stands for the unfinished call. With at most one join it
                // is Missed or Rejected, and with more joins it is Outgoing.
                if (joinMessages <= 1)
                {
                    callType = context.GetItem<MemberDto>("User").Id == callMessage.From.Id
                        ? CallType.Missed
                        : CallType.Rejected;
                }
                else
                {
                    callType = CallType.Outgoing;
                }
                AddCall(caCall, callSender, callType, callStartTime, callEndTime, mediaType, callUserId);
            }

            return caCalls;
        }
    }

    internal class MessageToCaMessageResolver : IValueResolver<FacebookThread, CaConversation, IEnumerable<CaMessage>>
    {
        public IEnumerable<CaMessage> Resolve(FacebookThread source, CaConversation destination, IEnumerable<CaMessage> destMember, ResolutionContext context)
        {
            var categories = context.GetItem<IList<CategoryType>>("Category");
            var participants = destination.Participants;
            IList<CaMessage> messages = new List<CaMessage>();

            // A new, empty list is returned when the thread has no messages or messages aren't
            // requested.
            if (source.Messages == null || !categories.Contains(CategoryType.Message))
            {
                return messages;
            }

            foreach (var message in source.Messages)
            {
                if (message.Category == CategoryType.Message)
                {
                    // Only Message-category messages are mapped. Author stays null when no
                    // participant's identifier matches From.Id, ignoring case.
                    var caMessage = context.Mapper.Map<CaMessage>(message);

                    caMessage.Author = participants.FirstOrDefault
                        (p => p.Identifier.Equals(message.From.Id, StringComparison.InvariantCultureIgnoreCase));

                    //map location
                    if (message.ExtensibleAttachment != null &&
                        message.ExtensibleAttachment.Type == ExtensibleAttachmentType.MessageLocation)
                    {
                        // A location attachment becomes the message's single linked model, mapped
                        // to CaLocation.
                        caMessage.LinkedModels = new List<CloudAnalyzerLinkedModel>
                        {
                            new CloudAnalyzerLinkedModel
                            {
                                Model = context.Mapper.Map<CaLocation>(message.ExtensibleAttachment.Location)
                            }
                        };
                    }

                    messages.Add(caMessage);
                }
            }
            return messages;
        }
    }

    internal class CustomParticipantsResolver : IValueResolver<FacebookThread, CaConversation, IEnumerable<CaParticipant>>
    {
        public IEnumerable<CaParticipant> Resolve(FacebookThread source, CaConversation destination, 
                                                IEnumerable<CaParticipant> destMember, ResolutionContext context)
        {
            var participants = new List<CaParticipant>();
            // A null or empty To list gives an empty participant list rather than null.
            if (source.To == null || !source.To.Any())
            {
                return participants;
            }

            // IsOwner uses a plain string equality against the context's "User" Id, so it is
            // case-sensitive, unlike the author and sender lookups done elsewhere.
            participants = source.To.Select( p => new CaParticipant
            {
                Identifier = p.Id,
                IsOwner = context.GetItem<MemberDto>("User").Id == p.Id,
                Name = p.Name
            }).ToList();

            return participants;
        }
    }
}
