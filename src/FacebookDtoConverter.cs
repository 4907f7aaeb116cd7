/*
 * Converts Facebook data objects into the SDK's EventDto, FileDto, ContactDto and UserProfileDto
 * elements: message threads, friends, events with their posts, posts with their attachments and
 * comments, photos, videos, the account owner's profile, activity entries and sessions. Each
 * element gets its identifiers from ISdkServerProcessor.OnGetID. Failures inside the converters
 * that catch errors are reported through OnError; those converters then return null, except
 * ConvertPhotoBase, which rethrows. Children point back to their parent through a ParentDto
 * holding the parent's Id and OriginalId. Each photo or video is also wrapped in an EventDto that
 * lists the file. The only shared state is the list of extracted member ids, which is read
 * whenever a participant is built to set IsExtractedPerson, so AddExtractedMemberId must be called
 * before the conversions that should see those ids; the static methods never read it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Zalvetor.Logger;
using EvraTro.DataSource.FacebookDS.DataObjects;
using EvraTro.DataSource.FacebookDS.Enums;
using EvraTro.DataSource.FacebookDS.Properties;
using EvraTro.DataSource.SdkCommon.Helpers;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;
using EvraTro.SDK.Interfaces;

namespace EvraTro.DataSource.FacebookDS
{
    public class FacebookDtoConverter
    {
        /// <summary>
        /// Ids registered through AddExtractedMemberId. Participants whose Id is in this list are
        /// flagged IsExtractedPerson, and ConvertMessage uses it to tell outgoing from incoming
        /// messages. Lookups are linear Contains scans, and duplicates are kept.
        /// </summary>
        private readonly IList<string> _extractedMembers = new List<string>();

        /// <summary>
        /// Does no de-duplication and no validation. Only conversions that run after this call see
        /// the id, because the flag is computed when each participant is created.
        /// </summary>
        public void AddExtractedMemberId(string id) => _extractedMembers.Add(id);

        /// <summary>
        /// The result is lazy. Each enumeration runs the lambda again for every message, so OnGetID
        /// is called again and new EventDto instances with new ids are produced. A null message
        /// yields a null entry.
        /// </summary>
        public IEnumerable<EventDto> ConvertThread(FacebookThread thread, ISdkServerProcessor serverProcessing) =>
            thread.Messages.Select(m => ConvertMessage(m, serverProcessing.OnGetID(), thread, serverProcessing));
        /// <summary>
        /// Builds a plain message event whose Id and ArtifactId are both the single id fetched by
        /// ConvertThread. The Parent points at the thread's Facebook id with IsInReplyTo set. Any
        /// exception is reported through OnError and turns into a null result instead of
        /// propagating.
        /// </summary>
        private EventDto ConvertMessage(FacebookMessage msg, string serverId, FacebookThread thread, ISdkServerProcessor serverProcessing)
        {
            try
            {
                // Checked before anything else, so the catch block below never runs with a null
                // message.
                if (msg == null) return null;
                var dto = new EventDto
                {
                    Id = serverId,
                    Category = CategoryType.Undefined,
                    SourceId = thread.SourceId,
                    CreateTime = msg.Date,
                    ContentType = ElementContentType.Message,
                    Status = StatusType.None,
                    Parent = new ParentDto
                    {
                        IsInReplyTo = true,
                        ParentId = thread.Id,
                        ParentOriginalId = thread.Id
                    },
                    OriginalId = msg.Id,
                    ThreadId = thread.Id,
                    ExtraData = new List<ContentElement>
                        {
                            new ContentElement
                            {
                                // The message body becomes the only content element; no attachment
                                // or location data is read on this path.
                                ContentType = ContentType.Text,
                                Text = msg.Body
                            }
                        },
                    ArtifactId = serverId,
                    Participants = ConvertParticipants(msg, thread)
                };
                return dto;
            }
            catch (Exception ex)
            {
                // The inner exception is passed to SdkException, and the message id is formatted
                // into the resource text.
                serverProcessing.OnError(new SdkException(ErrorType.ErrorProcessingData, SeverityType.Error, string.Format(Resources.Error_FailedToCreateMessageWithId_F0, msg.Id), ex));
                return null;
            }
        }

        /// <summary>
        /// Every member of thread.To becomes a To participant with Noreply status, and one of them
        /// is promoted to Author. Example: To = [A, B] with sender B makes B the Author; with
        /// sender C, who is not listed, A becomes the Author. If thread.To is empty, the list stays
        /// empty and nobody is marked as Author.
        /// </summary>
        private IList<ParticipantDto> ConvertParticipants(FacebookMessage msg, FacebookThread thread)
        {
            var participants = ConvertMembers(thread.To, role: RoleType.To, status: ReplyStatusType.Noreply);
            var fromParticipant = participants.FirstOrDefault(p => p.Id == msg.From.Id);
            // If we'll not find the sender in the to list we'll use the first participant to be the author
            fromParticipant = fromParticipant ?? participants.FirstOrDefault();
            if (fromParticipant != null)
            {
                fromParticipant.Role = RoleType.Author;
            }
            return participants;
        }

        /// <summary>
        /// Returns a one-element list so it fits callers that collect IElement lists. OnGetID is
        /// called twice, so Id and ArtifactId are normally two different values.
        /// </summary>
        public List<IElement> ConvertFriend(FacebookFriend f, ISdkServerProcessor serverProcessor)
        {
            var contact = new ContactDto
            {
                Id = serverProcessor.OnGetID(),
                ArtifactId = serverProcessor.OnGetID(),
                SourceId = f.SourceId,
                Category = CategoryType.ContactsGroup,
                OriginalId = f.Id,
                ContentType = ElementContentType.PhoneBookContact,
                DisplayName =
                    string.IsNullOrEmpty(f.FriendMiddleName)
                        ? $"{f.FriendFirstName} {f.FriendLastName}"
                        : $"{f.FriendFirstName} {f.FriendMiddleName} {f.FriendLastName}",
                Emails = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(f.FriendEmail, null) },
                ExtraData = new Dictionary<string, object> { { "Gender", f.FriendGender } },
                Description = f.FriendDescription
            };
            // A picture is attached only when it has a non-empty local path; otherwise the contact
            // carries no file.
            if (f.ImageFile != null && !string.IsNullOrEmpty(f.ImageFile.LocalPath))
            {
                contact.AddFileResult = f.ImageFile;
            };
            // The middle name is left out of DisplayName when it is null or empty. Example: first
            // "Ann", middle "", last "Lee" gives "Ann Lee", while middle "M" gives "Ann M Lee".
            // Emails always holds one pair, keyed by FriendEmail with a null value, even when the
            // email is empty.
            return new List<IElement> { contact };
        }

        /// <summary>
        /// Output order is the event element, then its posts, then its shared posts. Both post
        /// groups get the Facebook event id as their thread id, so they are threaded under the
        /// event and not under each post's own id.
        /// </summary>
        public IEnumerable<IElement> ConvertEvent(FacebookEvent e, ISdkServerProcessor serverProcessor)
        {
            var result = new List<IElement> { ConvertEventBase(e, serverProcessor) };
            result.AddRange(ConvertPosts(e.Posts, serverProcessor, e.Id));
            result.AddRange(ConvertPosts(e.SharedPosts, serverProcessor, e.Id));
            return result;
        }

        /// <summary>
        /// Flattens ConvertPost results in input order. Each post contributes its element, then its
        /// files, then its comments. With a null id, each post falls back to its own id as thread
        /// id.
        /// </summary>
        public IEnumerable<IElement> ConvertPosts(IEnumerable<Post> posts, ISdkServerProcessor serverProcessor, string id = null)
        {
            var postsElementsList = new List<IElement>();
            foreach (var post in posts)
            {
                postsElementsList.AddRange(ConvertPost(post, serverProcessor, id));
            }
            return postsElementsList;
        }

        /// <summary>
        /// Id and ArtifactId share one fetched id. When BigPicture is set, its Url fills both the
        /// file Name and the AddFileResult LocalPath.
        /// </summary>
        private IElement ConvertEventBase(FacebookEvent e, ISdkServerProcessor serverProcessor)
        {
            var eventId = serverProcessor.OnGetID();
            var eventDto = new EventDto
            {
                Id = eventId,
                ArtifactId = eventId,
                SourceId = e.SourceId,
                Category = CategoryType.Undefined,
                ContentType = ElementContentType.Event,
                Description = e.Description,
                Subject = e.Name,
                Files = e.BigPicture == null ? new List<FileDto>() : new List<FileDto> { new FileDto { Id = e.BigPicture.Id, Name = e.BigPicture.Url, AddFileResult = new AddFileResult() { LocalPath = e.BigPicture.Url } } },
                OriginalId = e.Id
            };
            // Participant lists are merged in a fixed order: Attending, Declined, Maybe, Invited.
            // Each later list adds only members whose Id is not yet present, so a member who
            // appears in several lists keeps the status of the earliest one. Example: an id in
            // both Declined and Invited ends up with the Declined status.
            foreach (var participant in ConvertMembers(e.Attending, role: RoleType.Attendee, status: ReplyStatusType.Attending))
                eventDto.Participants.Add(participant);
            // The Where filter is evaluated while Participants grows, so a member repeated inside
            // Declined (or any later list) is added once. Each candidate triggers a linear scan of
            // the current participants.
            foreach (var participant in ConvertMembers(e.Declined, role: RoleType.Attendee, status: ReplyStatusType.Declined).Where(participant => !eventDto.Participants.Select(p => p.Id).Contains(participant.Id)))
                eventDto.Participants.Add(participant);
            foreach (var participant in ConvertMembers(e.Maybe, role: RoleType.Attendee, status: ReplyStatusType.Maybe).Where(participant => !eventDto.Participants.Select(p => p.Id).Contains(participant.Id)))
                eventDto.Participants.Add(participant);
            foreach (var participant in ConvertMembers(e.Attending, role: RoleType.Attendee, status: ReplyStatusType.Shared).Where(participant => !eventDto.Participants.Select(p => p.Id).Contains(participant.Id)))
                eventDto.Participants.Add(participant);
            foreach (var participant in ConvertMembers(e.Invited, role: RoleType.Attendee, status: ReplyStatusType.Noreply).Where(participant => !eventDto.Participants.Select(p => p.Id).Contains(participant.Id)))
                eventDto.Participants.Add(participant);
            // Name and UniqueId are always added, Name first and UniqueId last. The entries in
            // between are added only when their values exist, so the position of an entry depends
            // on which fields are present.
            eventDto.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = e.Name, Label = "Name" });
            // Times are converted to UTC and rendered with ToString, which uses the current
            // culture's format.
            if (e.StartTime.HasValue)
                eventDto.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = e.StartTime.Value.ToUniversalTime().ToString(), Label = "Start Time", Format = GetFormat(e.StartTime) });
            if (e.EndTime.HasValue)
                eventDto.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = e.EndTime.Value.ToUniversalTime().ToString(), Label = "End Time", Format = GetFormat(e.EndTime) });
            // Place.ToString() must give a non-empty text; a Place whose text is empty adds no
            // description.
            if (e.Place != null && !string.IsNullOrEmpty(e.Place.ToString()))
                eventDto.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = e.Place.ToString(), Label = "Location Description" });
            if (e.UpdateTime.HasValue)
                eventDto.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = e.UpdateTime.Value.ToUniversalTime().ToString(), Label = "Update Time", Format = GetFormat(e.UpdateTime) });
            if (!string.IsNullOrEmpty(e.Description))
                eventDto.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = e.Description, Label = "Description" });
            if (!string.IsNullOrEmpty(e.TimeZone))
                eventDto.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = e.TimeZone, Label = "Time Zone" });
            // The GeoPoint text goes into a Location-typed entry, separate from the textual place
            // description added above.
            if (e.Place?.GeoPoint != null)
            {
                var location = e.Place.GeoPoint.ToString();
                if (!string.IsNullOrEmpty(location))
                    eventDto.ExtraData.Add(new ContentElement { ContentType = ContentType.Location, Text = location, Label = "Location" });
            }
            // The Facebook event id is stored as text, separate from the server ids used for Id
            // and ArtifactId.
            eventDto.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = e.Id, Label = "UniqueId" });
            return eventDto;
        }

        /// <summary>
        /// A null argument gives null. A boxed nullable that has a value gives the type of the
        /// underlying value.
        /// </summary>
        private static Type GetFormat(object obj) => obj?.GetType();

        /// <summary>
        /// Result order is the post element, then its file elements, then its comments and their
        /// files. When the base conversion yields null, an empty list is returned.
        /// </summary>
        public IList<IElement> ConvertPost(Post post, ISdkServerProcessor serverProcessor, string id = null)
        {
            var posts = new List<IElement>();
            var postElement = ConvertPostBase(post, serverProcessor, id);
            if (postElement == null) return posts;

            // ToList makes the same FileDto instances go into postElement.Files and into the
            // returned list. Enumerating the lazy Select twice would call OnGetID again and create
            // different objects.
            var fileDtos = ConvertPostDtoFiles(post, postElement, serverProcessor).ToList();
            if (fileDtos.Any())
            {
                postElement.Files.AddRange(fileDtos);
            }

            posts.Add(postElement);
            posts.AddRange(fileDtos);
            // Comments are parented to the post element built here, so their ParentId is the
            // post's server id.
            posts.AddRange(ConvertComments(postElement, post, serverProcessor));
            return posts;
        }

        /// <summary>
        /// Produces one FileDto per attachment, from each attachment's AddFileResult. The sequence
        /// is lazy, so ids are fetched only when it is enumerated.
        /// </summary>
        private IEnumerable<FileDto> ConvertPostDtoFiles(Post post, EventDto postElement, ISdkServerProcessor serverProcessor)
            => post.Attachments.Select(att => ConvertFileFromPost(att.AddFileResult, post, postElement, serverProcessor));

        private static CategoryType PostToCategoryType(PostType type)
        {
            if (type == PostType.Video) return CategoryType.Videos;
            return CategoryType.Photos;
        }

        private static ElementContentType PostToContentType(PostType type)
        {
            if (type == PostType.Video) return ElementContentType.Video;
            return ElementContentType.EmbeddedFile;
        }

        /// <summary>
        /// Lazy flattening of each comment's outputs. The comment element comes first, followed by
        /// its attachment file if it has one.
        /// </summary>
        private IEnumerable<IElement> ConvertComments(IElement postElement, CommentableObject obj, ISdkServerProcessor serverProcessor)
            => obj.Comments.SelectMany(c => ConvertComment(c, postElement, obj, serverProcessor));

        /// <summary>
        /// Returns the comment event followed by its attachment FileDto, or an empty list. The
        /// attachment is converted only after the comment element exists, because the file copies
        /// the comment's ids, likes and participants.
        /// </summary>
        public IList<IElement> ConvertComment(Comment comment, IElement postElement, CommentableObject obj, ISdkServerProcessor serverProcessor)
        {
            var commentResults = new List<IElement>();
            var commentElement = ConvertCommentBase(comment, postElement, obj, serverProcessor);
            if (commentElement != null)
            {
                commentResults.Add(commentElement);
                commentElement.Likes = ConvertMembers(comment.Likes, role: RoleType.Attendee, status: ReplyStatusType.Noreply);
            }
            // Attachments are skipped when the comment element is missing. Otherwise the file is
            // both listed in the comment's Files and returned as its own element.
            if (commentElement != null && comment.Attachment != null)
            {
                var fileDto = ConvertCommentAttachment(comment, commentElement, serverProcessor);
                if (fileDto != null)
                {
                    commentElement.Files.Add(fileDto);
                    commentResults.Add(fileDto);
                }
            }
            return commentResults;
        }

        /// <summary>
        /// ThreadId defaults to the commented object's Facebook id. When the parent is an EventDto
        /// with a thread id, that id is used instead. Example: a comment on a post inside an event
        /// gets the event id, while a comment on a photo, whose parent is a FileDto, keeps the
        /// photo id.
        /// </summary>
        private EventDto ConvertCommentBase(Comment comment, IElement postElement, CommentableObject post, ISdkServerProcessor serverProcessor)
        {
            var id = serverProcessor.OnGetID();
            var commentElement = new EventDto
            {
                SourceId = comment.SourceId,
                CreateTime = comment.CreatedTime,
                Id = id,
                ContentType = ElementContentType.Comment,
                Category = CategoryType.Undefined,
                EventType = EventType.None,
                OriginalId = comment.Id,
                ArtifactId = id,
                Parent = new ParentDto
                {
                    ParentId = postElement.Id,
                    ParentOriginalId = post.Id,
                    IsInReplyTo = true
                },
                ThreadId = post.Id,
                Likes = ConvertMembers(comment.Likes, role: RoleType.Attendee, status: ReplyStatusType.Noreply)
            };
            if (postElement is EventDto dto && !string.IsNullOrEmpty(dto.ThreadId))
            {
                commentElement.ThreadId = dto.ThreadId;
            }
            // The comment text is stored with the comment's Facebook id as the element Id.
            commentElement.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Id = comment.Id, Text = comment.Message });
            // An author is added only when From is set, so a comment can have no participants at
            // all.
            if (comment.From != null)
                commentElement.Participants.Add(new ParticipantDto { Id = comment.From.Id, Name = comment.From.Name, Role = RoleType.Author, IsExtractedPerson = _extractedMembers.Contains(comment.From.Id) });
            // Each tagged member is recorded as a Person content element, not as a participant.
            if (comment.Tagged != null)
            {
                foreach (var tagger in comment.Tagged)
                {
                    commentElement.ExtraData.Add(new ContentElement { Id = tagger.Id, ContentType = ContentType.Person, Text = tagger.Name });
                }
            }
            return commentElement;
        }

        /// <summary>
        /// Builds the file for a comment attachment with a new Id. ArtifactId, CreateTime, Likes
        /// and Participants are taken from the comment element, and the ParentDto points at the
        /// comment.
        /// </summary>
        private static FileDto ConvertCommentAttachment(Comment comment, EventDto commentElement, ISdkServerProcessor serverProcessor)
        {
            var fileDto = new FileDto
            {
                Id = serverProcessor.OnGetID(),
                OriginalId = comment.Id,
                Category = ExtensionHelper.GetCategoryType(comment.Attachment.AddFileResult),
                ContentType = ExtensionHelper.GetElementContentType(comment.Attachment.AddFileResult),
                SourceId = comment.SourceId,
                PostTime = comment.CreatedTime,
                ArtifactId = commentElement.ArtifactId,
                Extension = comment.Attachment.AddFileResult.Extention,
                Likes = commentElement.Likes,
                CreateTime = commentElement.CreateTime, 
                Parent = new ParentDto()
                {
                    ParentId = commentElement.Id,
                    ParentOriginalId = commentElement.OriginalId
                },
                Participants = commentElement.Participants
            };
            // A file counts as present only when its local path is non-empty. Only then are
            // AddFileResult and Name filled; otherwise the FileDto is returned with ContentError
            // InformationNotFound and no name.
            if (!string.IsNullOrEmpty(comment.Attachment.AddFileResult.LocalPath))
            {
                fileDto.AddFileResult = comment.Attachment.AddFileResult;
                fileDto.Name = Path.GetFileNameWithoutExtension(comment.Attachment.AddFileResult.FileName);
            }
            else
                fileDto.ContentError = ErrorType.InformationNotFound;
            return fileDto;
        }

        /// <summary>
        /// Maps each member with the same role and status. The result is a new List, so callers can
        /// add to it. A null list throws from Select.
        /// </summary>
        private IList<ParticipantDto> ConvertMembers(List<TranslatedMember> memberDtos, string imgFile = null, RoleType role = RoleType.Attendee, ReplyStatusType status = ReplyStatusType.Noreply)
            => memberDtos.Select(m => ConvertMemberDto(m, imgFile, role, status)).ToList();

        /// <summary>
        /// IsExtractedPerson reflects the extracted-member list at the moment of conversion, and
        /// the value is not updated later.
        /// </summary>
        private ParticipantDto ConvertMemberDto(TranslatedMember memberDto, string imgFile = null, RoleType role = RoleType.Attendee, ReplyStatusType status = ReplyStatusType.Noreply)
        {
            return new ParticipantDto
            {
                Id = memberDto.Id,
                Name = memberDto.Name,
                Role = role,
                Status = status,
                ImageFile = imgFile,
                IsExtractedPerson = _extractedMembers.Contains(memberDto.Id)
            };
        }

        /// <summary>
        /// ThreadId is the given threadId or, when that is null, the post's own Facebook id.
        /// Participants start with the To recipients, and the author is appended after them.
        /// </summary>
        private EventDto ConvertPostBase(Post post, ISdkServerProcessor serverProcessor, string threadId = null)
        {
            var id = serverProcessor.OnGetID();
            var postElement = new EventDto
            {
                Id = id,
                SourceId = post.SourceId,
                Category = CategoryType.Undefined,
                ContentType = ElementContentType.Post,
                CreateTime = post.Date,
                OriginalId = post.Id,
                Likes = ConvertMembers(post.Likes),
                ThreadId = threadId ?? post.Id,
                EventType = EventType.None,
                Location = post.Location?.Address,
                ArtifactId = id,
                Participants = ConvertMembers(post.To, role: RoleType.To, status: ReplyStatusType.Noreply),
                GeoLocations = post.Location != null ? new List<GeoDataDto> { post.Location } : null
            };
            // Up to four text elements are added in the order Name, Message, Description, Story;
            // empty fields are skipped.
            if (!string.IsNullOrEmpty(post.Name))
                postElement.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = post.Name });
            if (!string.IsNullOrEmpty(post.Message))
                postElement.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = post.Message });
            if (!string.IsNullOrEmpty(post.Description))
                postElement.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = post.Description });
            if (!string.IsNullOrEmpty(post.Story))
                postElement.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = post.Story });
            // FromId goes through Convert.ToString so it can be compared with the string ids kept
            // in the extracted-member list.
            var senderMemberId = Convert.ToString(post.FromId);
            postElement.Participants.Add(new ParticipantDto { Id = senderMemberId, Name = post.FromName, Role = RoleType.Author, IsExtractedPerson = _extractedMembers.Contains(senderMemberId) });
            // Tagged members become Person content elements on the post.
            foreach (var tagger in post.Tagged)
            {
                postElement.ExtraData.Add(new ContentElement { Id = tagger.Id, ContentType = ContentType.Person, Text = tagger.Name });
            }
            return postElement;
        }

        /// <summary>
        /// Returns the photo FileDto, an EventDto wrapping it, and then the photo's comments. The
        /// comments are parented to the FileDto (the first element), not to the wrapper. Exceptions
        /// from ConvertPhotoBase propagate to the caller.
        /// </summary>
        public IEnumerable<IElement> ConvertPhoto(Photo photo, ISdkServerProcessor serverProcessor)
        {
            var photoDto = ConvertPhotoBase(photo, serverProcessor);
            var rs = new List<IElement> { photoDto, CreateEventDtoFromFileDto(photoDto, serverProcessor) };
            rs.AddRange(ConvertComments(rs.First(), photo, serverProcessor));
            return rs;
        }

        /// <summary>
        /// Same layout as ConvertPhoto: the video file, its wrapper event, and then comments
        /// parented to the file.
        /// </summary>
        public IEnumerable<IElement> ConvertVideo(Video video, ISdkServerProcessor serverProcessor)
        {
            var videoDto = ConvertVideoFile(video, serverProcessor);
            var rs = new List<IElement> { videoDto, CreateEventDtoFromFileDto(videoDto, serverProcessor) };
            rs.AddRange(ConvertComments(rs.First(), video, serverProcessor));
            return rs;
        }

        /// <summary>
        /// The wrapper gets a new Id but copies ArtifactId from the file, so both share one
        /// artifact. CreateTime comes from the file's PostTime and Secondary from ModifiedTime, and
        /// the file is listed in Files.
        /// </summary>
        internal EventDto CreateEventDtoFromFileDto(FileDto fileDto, ISdkServerProcessor serverProcessor)
        {
            var extraDto = new EventDto
            {
                Id = serverProcessor.OnGetID(),
                ContentType = fileDto.ContentType,
                Participants = fileDto.Participants,
                Category = fileDto.Category,
                OriginalId = fileDto.OriginalId,
                GeoLocations = fileDto.GeoLocations,
                Description = fileDto.Description,
                ArtifactId = fileDto.ArtifactId,
                SourceId = fileDto.SourceId,
                ContainerTitle = fileDto.ContainerTitle,
                ContainerName = fileDto.ContainerName,
                EventType = EventType.None,
                CreateTime = fileDto.PostTime,
                Secondary = fileDto.ModifiedTime,
                AccountName = fileDto.AccountName
            };
            extraDto.Files.Add(fileDto);
            // Each geo entry adds a Location element holding its Address text.
            if (fileDto.GeoLocations != null)
            {
                foreach (var geoDataDto in fileDto.GeoLocations)
                {
                    extraDto.ExtraData.Add(new ContentElement
                    {
                        ContentType = ContentType.Location,
                        Text = geoDataDto.Address,
                        Label = "Location"
                    });
                }
            }
            return extraDto;
        }

        /// <summary>
        /// Id and ArtifactId come from two separate OnGetID calls. Extension is the fixed text
        /// "video". Name uses Title, or the file name of the Url without its extension when Title
        /// is null. Missing dimensions become zero, so Width 1280 with a null Height gives
        /// Size(1280, 0).
        /// </summary>
        private FileDto ConvertVideoFile(Video video, ISdkServerProcessor serverProcessor)
        {
            var senderMemberId = Convert.ToString(video.OwnerId);
            var fileDto = new FileDto
            {
                Id = serverProcessor.OnGetID(),
                ArtifactId = serverProcessor.OnGetID(),
                OriginalId = video.Id,
                Category = CategoryType.Videos,
                ContentType = ElementContentType.VideoFile,
                SourceId = video.SourceId,
                PostTime = video.CreatedTime,
                ModifiedTime = video.UpdatedTime,
                Extension = "video",
                Name = video.Title ?? Path.GetFileNameWithoutExtension(video.Url),
                Likes = ConvertMembers(video.Likes, role: RoleType.Attendee, status: ReplyStatusType.Noreply),
                CreateTime = video.CreatedTime,
                Dimentions = new Size(video.Width ?? 0, video.Height ?? 0),
                Participants = new List<ParticipantDto>
                {
                    new ParticipantDto
                    {
                        Name = video.OwnerName,
                        Id = senderMemberId,
                        IsExtractedPerson = _extractedMembers.Contains(senderMemberId),
                        Role = RoleType.Author
                    }
                }
            };
            // A location is set only when the video has a Place with a GeoPoint, and only that
            // point is copied into the new GeoDataDto.
            if (video.Place?.GeoPoint != null)
                fileDto.GeoLocations = new List<GeoDataDto>() { new GeoDataDto() { GeoPoint = video.Place.GeoPoint } };
            // A missing file is recorded as ContentError InformationNotFound instead of failing
            // the conversion.
            if (video.File != null)
            {
                fileDto.AddFileResult = video.File;
            }
            else
                fileDto.ContentError = ErrorType.InformationNotFound;
            return fileDto;
        }

        /// <summary>
        /// Builds one attachment FileDto for a post. It shares the post element's ArtifactId and
        /// points its Parent at the post element's server id. Likes are converted again from
        /// post.Likes into a separate list, and the author comes from FromName and From?.Id.
        /// </summary>
        private FileDto ConvertFileFromPost(AddFileResult fileAttachment, Post post, EventDto postElement, ISdkServerProcessor serverProcessor)
        {
            var fileDto = new FileDto
            {
                Id = serverProcessor.OnGetID(),
                OriginalId = post.Id,
                Category = ExtensionHelper.GetCategoryType(fileAttachment),
                ContentType = ExtensionHelper.GetElementContentType(fileAttachment),
                SourceId = post.SourceId,
                PostTime = post.Date,
                ArtifactId = postElement.ArtifactId,
                Name = Path.GetFileNameWithoutExtension(fileAttachment.FileName),
                Extension = fileAttachment.Extention,
                Likes = ConvertMembers(post.Likes, role: RoleType.Attendee, status: ReplyStatusType.Noreply),
                CreateTime = post.Date,
                Parent = new ParentDto()
                {
                    ParentId = postElement.Id,
                    ParentOriginalId = post.Id
                },
                Participants = new List<ParticipantDto>()
                {
                    new ParticipantDto
                    {
                        Name = post.FromName,
                        Id = post.From?.Id,
                        IsExtractedPerson = _extractedMembers.Contains(post.From?.Id),
                        Role = RoleType.Author
                    }
                }
            };
            // Size is copied only when a local file exists; otherwise ContentError marks the file
            // as not found.
            if (!string.IsNullOrEmpty(fileAttachment.LocalPath))
            {
                fileDto.AddFileResult = fileAttachment;
                fileDto.Size = fileAttachment.FileSize;
            }
            else
                fileDto.ContentError = ErrorType.InformationNotFound;
            return fileDto;
        }

        /// <summary>
        /// Overload that takes the post's values from an already converted EventDto instead of the
        /// raw Post. It returns null when either argument is null, and the author is the first
        /// participant of postDto whose role is Author.
        /// </summary>
        internal FileDto ConvertFileFromPost(AddFileResult fileAttachment, EventDto postDto, ISdkServerProcessor serverProcessor)
        {
            if (fileAttachment == null || postDto == null) return null;
            var fileDto = new FileDto
            {
                Id = serverProcessor.OnGetID(),
                OriginalId = postDto.OriginalId,
                Category = ExtensionHelper.GetCategoryType(fileAttachment),
                ContentType = ExtensionHelper.GetElementContentType(fileAttachment),
                SourceId = postDto.SourceId,
                PostTime = postDto.CreateTime,
                ArtifactId = postDto.ArtifactId,
                Name = Path.GetFileNameWithoutExtension(fileAttachment.FileName),
                Extension = fileAttachment.Extention,
                Likes = postDto.Likes,
                CreateTime = postDto.CreateTime,
                Parent = new ParentDto()
                {
                    ParentId = postDto.Id,
                    ParentOriginalId = postDto.OriginalId
                },
                Participants = new List<ParticipantDto>()
                {
                    postDto.Participants.FirstOrDefault(p => p.Role == RoleType.Author)
                }
            };
            // Same local-path rule as the private overload: the file and its size are attached
            // only when LocalPath is non-empty.
            if (!string.IsNullOrEmpty(fileAttachment.LocalPath))
            {
                fileDto.AddFileResult = fileAttachment;
                fileDto.Size = fileAttachment.FileSize;
            }
            else
                fileDto.ContentError = ErrorType.InformationNotFound;
            return fileDto;
        }

        /// <summary>
        /// Unlike the message converters, a failure here is reported and then rethrown, so
        /// ConvertPhoto gets no partial result. Id and ArtifactId are fetched separately. The album
        /// name fills both Path and ContainerName.
        /// </summary>
        private FileDto ConvertPhotoBase(Photo photo, ISdkServerProcessor serverProcessor)
        {
            try
            {
                var senderMemberId = Convert.ToString(photo.OwnerId);
                var fileDto = new FileDto
                {
                    Id = serverProcessor.OnGetID(),
                    ArtifactId = serverProcessor.OnGetID(),
                    OriginalId = photo.Id,
                    SourceId = photo.SourceId,
                    Category = CategoryType.Photos,
                    ContentType = ElementContentType.ImageFile,
                    PostTime = photo.Created,
                    Name = photo.Caption ?? Path.GetFileNameWithoutExtension(photo.File?.FileName),
                    Likes = ConvertMembers(photo.Likes, role: RoleType.Attendee, status: ReplyStatusType.Noreply),
                    Path = photo.AlbumName,
                    ContainerName = photo.AlbumName,
                    ContainerTitle = Resources.AlbumTitle,
                    CreateTime = photo.Created,
                    ModifiedTime = photo.Modified,
                    Dimentions = new Size(photo.Width ?? 0, photo.Height ?? 0),
                    Participants = new List<ParticipantDto>
                {
                    new ParticipantDto
                    {
                        Name = photo.OwnerName,
                        Id = senderMemberId,
                        IsExtractedPerson = _extractedMembers.Contains(senderMemberId),
                        Role = RoleType.Author
                    }
                }
                };
                // Path.GetExtension keeps the leading dot, so a local path ending in "a.jpg" gives
                // ".jpg".
                if (photo.File != null)
                {
                    fileDto.AddFileResult = photo.File;
                    fileDto.Extension = Path.GetExtension(photo.File.LocalPath);
                }
                else
                    fileDto.ContentError = ErrorType.InformationNotFound;
                // A location is set only from Place.GeoPoint, the same way as for videos.
                if (photo.Place?.GeoPoint != null)
                    fileDto.GeoLocations = new List<GeoDataDto>() { new GeoDataDto() { GeoPoint = photo.Place.GeoPoint } };
                return fileDto;
            }
            catch (Exception ex)
            {
                serverProcessor.OnError(new SdkException(ErrorType.ErrorProcessingData, SeverityType.Error, string.Format(Resources.Error_FailedToConvertPhotoWithId_F0, photo.Id), ex));
                throw;
            }
        }

        /// <summary>
        /// Removes every registered extracted member id, so later conversions flag no one as
        /// extracted until ids are added again.
        /// </summary>
        public void Clear()
        {
            _extractedMembers?.Clear();
        }

        #region SMS

        /// <summary>
        /// Builds a full FileDto for one message file. IsInReplyTo is set, AddFileResult is
        /// attached without a local-path check, and the author is taken from message.From with
        /// IsExtractedPerson fixed to false.
        /// </summary>
        private static FileDto CreateFileDto(FacebookMessage message, EventDto parent, ISdkServerProcessor serverProcessor,
            AddFileResult file)
        {
            return new FileDto
            {
                Id = serverProcessor.OnGetID(),
                OriginalId = message.Id,
                Name = Path.GetFileNameWithoutExtension(file.FileName),
                Category = ExtensionHelper.GetCategoryType(file),
                ContentType = ExtensionHelper.GetElementContentType(file),
                SourceId = message.SourceId,
                PostTime = message.Date,
                ArtifactId = parent.ArtifactId,
                Extension = file.Extention,
                Parent = new ParentDto
                {
                    IsInReplyTo = true,
                    ParentId = parent.Id,
                    ParentOriginalId = parent.OriginalId
                },
                CreateTime = message.Date,
                AddFileResult = file,
                Participants = new List<ParticipantDto>
                {
                    new ParticipantDto
                    {
                        Name = message.From.Name,
                        Id = message.From.Id,
                        IsExtractedPerson = false,
                        Role = RoleType.Author
                    }
                }
            };
        }

        /// <summary>
        /// ToList makes the same FileDto instances go into parent.Files and into the returned
        /// sequence, so each file gets exactly one id.
        /// </summary>
        public static IEnumerable<IElement> ConvertFacebookMessageAttachmentFiles(FacebookMessage message, EventDto parent,
            ISdkServerProcessor serverProcessor)
        {
            var fileDtos = message.Files.Select(file => CreateFileDto(message, parent, serverProcessor, file)).ToList();

            parent.Files.AddRange(fileDtos);

            return fileDtos;
        }

        /// <summary>
        /// Evaluated eagerly, so each message gets its id once. Each DTO is paired with its source
        /// message, so the caller can later pass both to ConvertFacebookMessageAttachmentFiles. A
        /// message that fails or is null pairs with a null DTO.
        /// </summary>
        public IEnumerable<Tuple<EventDto, FacebookMessage>> ConvertFacebookThread(FacebookThread thread, ISdkServerProcessor serverProcessing, ILogger logger)
            => thread.Messages.Select(m => new Tuple<EventDto, FacebookMessage>(ConvertMessage(m, thread, serverProcessing, logger), m)).ToList();

        /// <summary>
        /// Builds a message event and picks its ContentType from the message category and the
        /// sender. Exceptions are logged, reported through OnError without the inner exception, and
        /// returned as null.
        /// </summary>
        private EventDto ConvertMessage(FacebookMessage msg, FacebookThread thread, ISdkServerProcessor serverProcessor, ILogger logger)
        {
            try
            {
                if (msg == null || thread == null) return null;
                var id = serverProcessor.OnGetID();
                var dto = new EventDto
                {
                    Id = id,
                    Category = msg.Category,
                    SourceId = thread.SourceId,
                    CreateTime = msg.Date,
                    Status = StatusType.None,
                    OriginalId = msg.Id,
                    ThreadId = thread.Id,
                    ExtraData = new List<ContentElement>(),
                    ArtifactId = id
                };
                // Must run before Body is copied into ExtraData below, because it rewrites
                // msg.Body and the attachment Url on the source message object itself.
                LocationAttachment(msg, logger);
                if (msg.ExtensibleAttachment?.Location != null)
                {
                    // The location object of the source attachment is changed in place and then
                    // used directly as the DTO's geo entry.
                    msg.ExtensibleAttachment.Location.LocationType = LocationType.Iso6709;
                    dto.GeoLocations = new List<GeoDataDto>() { msg.ExtensibleAttachment.Location };
                }
                dto.ExtraData.Add(new ContentElement
                {
                    ContentType = ContentType.Text,
                    Text = msg.Body
                });
                if (msg.ExtensibleAttachment != null)
                {
                    if (!string.IsNullOrEmpty(msg.ExtensibleAttachment.Url))
                        dto.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = msg.ExtensibleAttachment.Url });
                    if (!string.IsNullOrEmpty(msg.ExtensibleAttachment.Title))
                        dto.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = msg.ExtensibleAttachment.Title });
                    if (!string.IsNullOrEmpty(msg.ExtensibleAttachment.Description))
                        dto.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = msg.ExtensibleAttachment.Description });
                }
                // The group name is stored as one text element prefixed with the localized label.
                if (!string.IsNullOrEmpty(thread.GroupName))
                    dto.ExtraData.Add(new ContentElement { ContentType = ContentType.Text, Text = Resources.GroupNameLabel + thread.GroupName });
                // Thread members start with the Undefined role, and only the sender found among
                // them is promoted to Author.
                dto.Participants = ConvertMembers(thread.To, role: RoleType.Undefined, status: ReplyStatusType.Noreply);
                var fromParticipant = dto.Participants.FirstOrDefault(p => p.Id == msg.From.Id);
                if (fromParticipant != null)
                    fromParticipant.Role = RoleType.Author;
                // Message files are added as bare FileDto objects holding only AddFileResult, with
                // no id, name or parent.
                foreach (var dtoFile in msg.Files)
                    dto.Files.Add(new FileDto { AddFileResult = dtoFile });
                // When the sender is not among the thread members, the sender is appended as
                // Author and always flagged IsExtractedPerson.
                if (dto.Participants.Count == 0 || fromParticipant == null)
                {
                    dto.Participants.Add(new ParticipantDto { Id = msg.From.Id, Name = msg.From.Name, Role = RoleType.Author, IsExtractedPerson = true });
                }
                // Example: category Undefined gives Message. Any other category gives
                // MessageWithAttachmentOutgoing if the sender's id was registered as extracted,
                // and MessageWithAttachmentIncoming otherwise.
                dto.ContentType = dto.Category == CategoryType.Undefined ? ElementContentType.Message :
                    _extractedMembers.Contains(msg.From.Id) ? ElementContentType.MessageWithAttachmentOutgoing :
                    ElementContentType.MessageWithAttachmentIncoming;
                return dto;
            }
            catch (Exception e)
            {
                logger.WriteError("Failed Convert Message, error: " + e);
                serverProcessor.OnError(new SdkException(ErrorType.ErrorProcessingData, SeverityType.Error, string.Format(Resources.Error_FailedToCreateMessageWithId_F0, msg.Id)));
                return null;
            }
        }

        /// <summary>
        /// Strips the l.php redirect prefix from a message body or attachment Url, but only when
        /// the body mentions "/maps/". Example: a body of prefix plus a maps link becomes just the
        /// maps link. Any exception, such as a null Body while the Url has the prefix, is logged
        /// and swallowed, so the message conversion continues.
        /// </summary>
        private static void LocationAttachment(FacebookMessage msg, ILogger logger)
        {
            try//https://lm.facebook.com/l.php?u=
            {
                if (!string.IsNullOrEmpty(msg.Body) &&
                    msg.Body.Contains("https://lm.facebook.com/l.php?u=") && msg.Body.Contains("/maps/"))
                {
                    msg.Body = msg.Body.Replace("https://lm.facebook.com/l.php?u=", "");
                }

                // The "/maps/" test reads Body, not the Url. The Url is rewritten only when the
                // body itself refers to a map.
                if (msg.ExtensibleAttachment != null
                    && !string.IsNullOrEmpty(msg.ExtensibleAttachment.Url) &&
                    msg.ExtensibleAttachment.Url.Contains("https://lm.facebook.com/l.php?u=") &&
                    msg.Body.Contains("/maps/"))
                {
                    msg.ExtensibleAttachment.Url = msg.ExtensibleAttachment.Url.Replace("https://lm.facebook.com/l.php?u=", "");
                }
            }
            catch (Exception e)
            {
                logger.WriteError("failed mapping LocationAttachment, error: " + e);

            }
        }
        #endregion SMS

        /// <summary>
        /// contact method for logged-in member
        /// </summary>
        public static IElement ConvertUserProfile(PublicProfile profile, IEnumerable<FacebokGroup> groups, IEnumerable<FacebookLikedPage> likedPages, ISdkServerProcessor serverProcessor, ILogger logger)
        {
            // Builds the account owner's profile as key/value Data and list-valued DataWithList,
            // keyed by localized resource labels. OriginalId reuses the server id. Any exception,
            // such as an Education entry without a School, is logged and reported, and null is
            // returned.
            try
            {
                var id = serverProcessor.OnGetID();
                var ele = new UserProfileDto
                {
                    Id = id,
                    Tag = "UserProfiles",
                    ArtifactId = id,
                    OriginalId = id,
                    Category = CategoryType.UserProfiles,
                    ContentType = ElementContentType.UserProfile,
                    DataWithList = new Dictionary<string, System.Collections.IList>(),
                    Data = new Dictionary<string, string>()
                };
                // These fields are tested only for null, so empty strings are still stored.
                // Religion and Location, further down, also skip empty values.
                if (profile.Email != null)
                {
                    ele.Data.Add(Resources.Email_T, profile.Email);
                }

                if (profile.Gender != null)
                {
                    ele.Data.Add(Resources.Gender_T, profile.Gender);
                }

                if (profile.RelationshipStatus != null)
                {
                    ele.Data.Add(Resources.RelationshipStatus_T, profile.RelationshipStatus);
                }

                if (profile.About != null)
                {
                    ele.Data.Add(Resources.About_T, profile.About);
                }
                if (profile.Hometown != null)
                {
                    ele.Data.Add(Resources.Hometown_T, profile.Hometown.Name);
                }

                if (profile.Education != null)
                {
                    ele.DataWithList.Add(Resources.Education_T, profile.Education.Select(x => x.School.Name).ToList());
                }
                if (profile.Languages != null)
                {
                    ele.DataWithList.Add(Resources.Languages_T, profile.Languages.Select(x => x.Name).ToList());
                }
                if (profile.InterestedIn != null)
                {
                    ele.DataWithList.Add(Resources.InterestedIn_T, profile.InterestedIn.Select(x => x.ToString()).ToList());
                }
                if (profile.Family != null)
                {
                    // Each family member becomes "First Last - relationship". A member with first
                    // "A", last "B" and relationship "sister" gives "A B - sister".
                    ele.DataWithList.Add(Resources.Family_T, profile.Family.Data.Select(x => $"{x.FirstName} {x.LastName} - " + x.Relationship).ToList());
                }
                if (profile.Work != null)
                {
                    // Jobs are ordered in three groups: those with both employer and position,
                    // then employer only, then position only; entries with neither are dropped.
                    // Example: [Acme/Dev, null/Intern, Beta/null] gives ["Acme - Dev", "Beta",
                    // "Intern"].
                    var work = profile.Work.Where(x => x.Employer != null && x.Position != null).Select(x => $"{x.Employer.Name} - {x.Position.Name}").ToList();
                    work.AddRange(profile.Work.Where(x => x.Employer != null && x.Position == null).Select(x => $"{x.Employer.Name}").ToList());
                    work.AddRange(profile.Work.Where(x => x.Employer == null && x.Position != null).Select(x => $"{x.Position.Name}").ToList());
                    ele.DataWithList.Add(Resources.Work_T, work);
                }
                if (profile.Religion != null && !string.IsNullOrEmpty(profile.Religion))
                {
                    ele.Data.Add(Resources.Religion_T, profile.Religion);
                }
                if (profile.Location != null && !string.IsNullOrEmpty(profile.Location.Name))
                {
                    ele.Data.Add(Resources.Location_T, profile.Location.Name);
                }
                // Only non-empty group and page names are kept. A supplied but empty collection
                // still adds its key with an empty list.
                if (groups != null)
                {
                    ele.DataWithList.Add(Resources.UserGroups_T, groups.Select(x => x.Name).Where(x => !string.IsNullOrEmpty(x)).ToList());
                }
                if (likedPages != null)
                {
                    ele.DataWithList.Add(Resources.UserLikedPages_T, likedPages.Select(x => x.Name).Where(x => !string.IsNullOrEmpty(x)).ToList());
                }
                return ele;
            }
            catch (Exception e)
            {
                logger.WriteError("Failed Convert User Profile, error: " + e);
                serverProcessor.OnError(new SdkException(ErrorType.ErrorProcessingData, SeverityType.Error, Resources.Error_FailedToCreateUserProfile));
                return null;
            }
        }

        /// <summary>
        /// contact method for logged-in member
        /// </summary>
        public static IElement ConvertActivity(Activity activity, ISdkServerProcessor serverProcessor, ILogger logger, string userId, string name, string threadId)
        {
            // Id and ArtifactId come from two separate OnGetID calls. ThreadId falls back to the
            // new Id when threadId is null or empty. Only a Title exactly equal to the search text
            // is typed as Search; every other activity becomes Activity.
            try
            {
                var id = serverProcessor.OnGetID();
                return new EventDto
                {
                    Id = id,
                    ArtifactId = serverProcessor.OnGetID(),
                    EventType = EventType.NotificationRead,
                    Category = CategoryType.Activities,
                    ContentType = activity.Title != null && activity.Title.Equals("You searched Facebook") ? ElementContentType.Search : ElementContentType.Activity,
                    Description = activity.Description,
                    CreateTime = activity.Date,
                    ThreadId = string.IsNullOrEmpty(threadId) ? id : threadId,
                    Participants = new List<ParticipantDto>
                    {
                        new ParticipantDto{
                            Role = RoleType.Author,
                            Name = name,
                            Id = userId
                        }
                    },
                    ExtraData = new List<ContentElement>() { new ContentElement() { Label = "Description", Text = activity.Title + "\n" + activity.Description, ContentType = ContentType.Text } },
                };
            }
            catch (Exception e)
            {
                logger.WriteError(Resources.Error_FailedToConvertActivity + ", error: " + e.Message);
                serverProcessor.OnError(new SdkException(ErrorType.ErrorProcessingData, SeverityType.Error, Resources.Error_FailedToConvertActivity, e));
                return null;
            }
        }


        /// <summary>
        /// Contact method for logged-in member
        /// </summary>
        public static IElement ConvertSearchRequest(Activity activity, ISdkServerProcessor serverProcessor, ILogger logger, string userId, string name)
        {
            // Builds a Search event from an activity. Every occurrence of "You" in the title is
            // replaced with the given name (case-sensitive), and each url becomes its own Link
            // element. A null Title or UrlList throws, which is logged, reported, and returned as
            // null.
            try
            {
                var dto = new EventDto
                {
                    Id = serverProcessor.OnGetID(),
                    ArtifactId = serverProcessor.OnGetID(),
                    EventType = EventType.NotificationRead,
                    Category = CategoryType.Activities,
                    ContentType = ElementContentType.Search,
                    Description = activity.Description,
                    CreateTime = activity.Date,
                    Participants = new List<ParticipantDto>
                    {
                        new ParticipantDto
                        {
                            Role = RoleType.Author,
                            Name = name,
                            Id = userId
                        }
                    },
                    ExtraData = new List<ContentElement>()
                    {
                        new ContentElement() { Label = "Description", Text = activity.Title.Replace("You", name), ContentType = ContentType.Text }
                    },
                };
                // Each link is stored with the link text as both Text and Id.
                foreach (var link in activity.UrlList)
                {
                    dto.ExtraData.Add(new ContentElement() { Label = "Link", Text = link, ContentType = ContentType.Text, Id = link });
                }

                return dto;
            }
            catch (Exception e)
            {
                logger.WriteError(Resources.Error_FailedToConvertActivity + ", error: " + e.Message);
                serverProcessor.OnError(new SdkException(ErrorType.ErrorProcessingData, SeverityType.Error, Resources.Error_FailedToConvertActivity, e));
                return null;
            }
        }

        /// <summary>
        /// contact method for logged-in member
        /// </summary>
        public static IElement ConvertActiveSession(ActiveSession session, ISdkServerProcessor serverProcessor, ILogger logger, string userId, string name)
        {
            // Stores one session as a Devices profile entry. The dates are rendered through
            // ToString in the current culture. Any exception is logged, reported through OnError,
            // and returned as null.
            try
            {
                var ele = new UserProfileDto
                {
                    Id = serverProcessor.OnGetID(),
                    ArtifactId = serverProcessor.OnGetID(),
                    Tag = "Devices",
                    Category = CategoryType.UserProfiles,
                    ContentType = ElementContentType.Devices,
                    Data = new Dictionary<string, string>
                        { { Resources.Account, name },
                        {Resources.Created, session.Created.ToString()},
                        {Resources.Updated, session.Updated.ToString()},
                        {Resources.DeviceType, session.DeviceType},
                        {Resources.IpAddress, session.Ip},
                        {Resources.Browser, session.Browser}}
                };
                return ele;
            }
            catch (Exception e)
            {
                logger.WriteError(Resources.Error_FailedToConvertActiveSession + ", error: " + e.Message);
                serverProcessor.OnError(new SdkException(ErrorType.ErrorProcessingData, SeverityType.Error, Resources.Error_FailedToConvertActiveSession, e));
                return null;
            }
        }
    }
}
