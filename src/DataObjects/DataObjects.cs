/*
 * Plain mutable data holders for events, friends, posts, photos, videos and members read from
 * Facebook. Each constructor sets most string properties to empty and each list property to a new
 * list, so readers can read text and append items without null checks. Objects such as places,
 * attachments, geo data and stored files start null until a reader fills them. List properties
 * have private setters, so callers add to the list made in the constructor but cannot replace it.
 * An event owns its posts and its members sorted by reply, and a post owns its attachments and its
 * addressed and tagged members.
 */
#region

using System;
using System.Collections.Generic;
using EvraTro.DataSource.FacebookDS.Enums;
using EvraTro.DataSource.SdkCommon.Domain;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;

#endregion

namespace EvraTro.DataSource.FacebookDS.DataObjects
{
    #region Event

    /// <summary>
    /// An event with its own posts, shared posts and one member list per reply category; the times
    /// and reference-typed details stay null until filled.
    /// </summary>
    public class FacebookEvent : TranslatedObject
    {
        public string Description { get; set; }
        public string TimeZone { get; set; }
        public string Name { get; set; }
        public string PrivacyLevel { get; set; }
        public string LocationId { get; set; }
        public ReplyStatusType RsvpStatus { get; set; }
        /// <summary>
        /// The times are nullable, so null means the value was never read, which is distinct from
        /// any real instant.
        /// </summary>
        public DateTimeOffset? EndTime { get; set; }
        public DateTimeOffset? StartTime { get; set; }
        public DateTimeOffset? UpdateTime { get; set; }
        public FbAttachment BigPicture { get; set; }
        public FbAttachment Cover { get; set; }
        public Place Place { get; set; }
        /// <summary>
        /// Location, Place and LocationId are set on their own and nothing here keeps them in
        /// agreement; Location and LocationId are not set in the constructor and start null.
        /// </summary>
        public GeoDataDto Location { get; set; }

        #region Post info

        /// <summary>
        /// Posts only by the event.
        /// </summary>
        public List<Post> Posts { get; private set; }

        public List<Post> SharedPosts { get; private set; }

        #endregion

        #region Members info

        /// <summary>
        /// One list per reply category; nothing here stops the same member from appearing in more
        /// than one list.
        /// </summary>
        public List<TranslatedMember> Attending { get; private set; }
        public List<TranslatedMember> Maybe { get; private set; }
        public List<TranslatedMember> Declined { get; private set; }
        public List<TranslatedMember> Invited { get; private set; }
        public List<TranslatedMember> NoReplys { get; private set; }

        #endregion //Members info

        /// <summary>
        /// CoverFile is not set in the constructor, so it is null until a file result is attached.
        /// </summary>
        public AddFileResult CoverFile { get; set; }

        /// <summary>
        /// ctor
        /// </summary>
        public FacebookEvent()
        {
            // An event read with no reply status keeps Noreply.
            RsvpStatus = ReplyStatusType.Noreply;
            // Empty strings rather than null let callers compare or join the text without null
            // checks.
            Description = string.Empty;
            TimeZone = string.Empty;
            Name = string.Empty;
            PrivacyLevel = string.Empty;
            BigPicture = null;
            Place = null; Cover = null;
            // These lists are made only here; the private setters make them the single instance
            // for the event's whole life.
            Posts = new List<Post>();
            SharedPosts = new List<Post>();
            Attending = new List<TranslatedMember>();
            Maybe = new List<TranslatedMember>();
            Declined = new List<TranslatedMember>();
            Invited = new List<TranslatedMember>();
            NoReplys = new List<TranslatedMember>();
        }
    }

    #endregion //Event

    #region Friend

    public class FacebookFriend : TranslatedObject
    {
        public string FriendFirstName { get; set; }
        public string FriendMiddleName { get; set; }
        public string FriendLastName { get; set; }
        public string ImageUrl { get; set; }
        /// <summary>
        /// ImageExt is the one string property that the constructor does not set, so it starts null
        /// while the others start empty.
        /// </summary>
        public string ImageExt { get; set; }
        public string FriendEmail { get; set; }
        public string FriendGender { get; set; }
        public string FriendDescription { get; set; }
        public Place FriendLocation { get; set; }
        public AddFileResult ImageFile { get; set; }

        public FacebookFriend()
        {
            FriendLocation = null;
            ImageFile = null;
            FriendFirstName = string.Empty;
            FriendMiddleName = string.Empty;
            FriendLastName = string.Empty;
            ImageUrl = string.Empty;
            FriendEmail = string.Empty;
            FriendGender = string.Empty;
            FriendDescription = string.Empty;
        }
    }

    #endregion //Friend

    #region Post

    public class Post : CommentableObject
    {
        public string Link { get; set; }

        public string FromName { get; set; }

        public string Story { get; set; }

        public DateTimeOffset? Date { get; set; }

        public string Description { get; set; }

        public string Name { get; set; }

        public string Message { get; set; }

        public List<TranslatedMember> To { get; private set; }

        public List<FbAttachment> Attachments { get; private set; }

        public string LocationId { get; set; }

        public Place Place { get; set; }

        public List<TranslatedMember> Tagged { get; private set; }

        public string ObjectId { get; set; }

        public string Source { get; set; }

        /// <summary>
        /// FromId, FromName and From are filled independently; nothing here derives one from
        /// another.
        /// </summary>
        public long FromId { get; set; }

        public TranslatedMember From { get; set; }

        public PrivacyEnum Privacy { get; set; }

        public PostType PostType { get; set; }

        public Place ImplicitPlace { get; set; }

        public FbAttachment PreviewPicture { get; set; }

        public Application ApplicationData { get; set; }

        public GeoDataDto Location { get; set; }

        /// <summary>
        /// Privacy, Date, Place, ImplicitPlace, PreviewPicture and From are left at their defaults;
        /// PostType starts as Undefined rather than the enum's default value.
        /// </summary>
        public Post()
        {
            Source = string.Empty;
            LocationId = string.Empty;
            ObjectId = string.Empty;
            Link = string.Empty;
            FromName = string.Empty;
            Story = string.Empty;
            Description = string.Empty;
            Name = string.Empty;
            Message = string.Empty;
            Location = null;
            PostType = PostType.Undefined;
            Attachments = new List<FbAttachment>();
            To = new List<TranslatedMember>();
            Tagged = new List<TranslatedMember>();
            ApplicationData = null;
        }
    }

    #endregion //Post

    #region Photo

    public class Photo : CommentableObject
    {
        public string AlbumId { get; set; }

        /// <summary>
        /// AlbumName is not set in the constructor, so unlike AlbumId it starts null.
        /// </summary>
        public string AlbumName { get; set; }

        public string Caption { get; set; }

        public DateTimeOffset? Created { get; set; }

        public DateTimeOffset? Modified { get; set; }

        public string OwnerName { get; set; }

        public long OwnerId { get; set; }

        public TranslatedMember Owner { get; set; }

        /// <summary>
        /// Width and Height are nullable, so an unknown size reads as null rather than zero.
        /// </summary>
        public int? Width { get; set; }

        public int? Height { get; set; }

        public string ImageSourceBig { get; set; }

        public string ImageSourceSmall { get; set; }

        public string LocationId { get; set; }

        public Place Place { get; set; }

        public AddFileResult File { get; set; }

        public GeoDataDto Location { get; set; }

        /// <summary>
        /// Owner, Place, Location and the two dates stay null until a reader sets them.
        /// </summary>
        public Photo()
        {
            AlbumId = string.Empty;
            Caption = string.Empty;
            OwnerName = string.Empty;
            ImageSourceBig = string.Empty;
            ImageSourceSmall = string.Empty;
            LocationId = string.Empty;
            File = null;
        }
    }

    #endregion //Photo

    #region Video

    public class Video : CommentableObject
    {
        public string Description { get; set; }

        public string Url { get; set; }

        public string OwnerName { get; set; }

        public string HighQualityUrl { get; set; }

        public string Thumbnail { get; set; }

        public string Title { get; set; }

        public Place Place { get; set; }
        public DateTimeOffset? CreatedTime { get; set; }

        public DateTimeOffset? UpdatedTime { get; set; }

        public long OwnerId { get; set; }

        /// <summary>
        /// Unlike the Photo and Post constructors, the Video constructor does not set LocationId,
        /// so it starts null.
        /// </summary>
        public string LocationId { get; set; }

        public int? Height { get; set; }

        public int? Width { get; set; }

        public TranslatedMember Owner { get; set; }

        public AddFileResult File { get; set; }

        public GeoDataDto Location { get; set; }

        public Video()
        {
            File = null;
            OwnerName = string.Empty;
            Description = string.Empty;
            Url = string.Empty;
            HighQualityUrl = string.Empty;
            Thumbnail = string.Empty;
            Title = string.Empty;
        }
    }

    #endregion //Video

    #region Member

    public class TranslatedMember : TranslatedObject
    {
        /// <summary>
        /// Name, Email and IsOwner are public fields, not properties as in the other classes here;
        /// IsOwner starts false.
        /// </summary>
        public string Name;

        public string Email;

        public bool IsOwner;

        public TranslatedMember()
        {
            Name = string.Empty;
            Email = string.Empty;
            IsOwner = false;
        }
    }

    #endregion //Member
}
