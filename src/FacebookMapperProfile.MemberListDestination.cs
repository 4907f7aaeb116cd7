/*
 * Registers AutoMapper maps that turn Facebook data-source objects (profiles, sessions, posts,
 * comments, places, reactions, photos, videos, activities, friends, threads, messages and geo
 * data) into the Ca* model types. Almost every map is declared with MemberList.Destination and
 * ends with ForAllOtherMembers(Ignore), so only the destination members named in it receive values
 * and the rest keep their defaults. Several maps reuse others by mapping a whole source object
 * into a member, as Place feeds CaLocation through the Place-to-CaCoordinate map. The private
 * helpers below compute timestamps, reaction types, file extensions and download flags used inside
 * those maps.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using CloudAnalyzer.Models;
using CloudAnalyzer.Models.Models;
using Zalvetor.DataSources.Common.Models;
using EvraTro.DataSource.FacebookDS.Activities;
using EvraTro.DataSource.FacebookDS.Contacts;
using EvraTro.DataSource.FacebookDS.DataObjects;
using EvraTro.DataSource.FacebookDS.DataObjects.Api;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;
using Zalvetor.DataSources.Common.Reflection;

namespace EvraTro.DataSource.FacebookDS
{
    public partial class FacebookMapperProfile : Profile
    {
        #region Ctor
        /// <summary>
        /// All maps are built here once, when the profile is constructed; the helpers they call run
        /// later, each time a mapping executes.
        /// </summary>
        public FacebookMapperProfile()
        {
            // A public profile becomes a CaUserProfile: the user name fills AccountIdentifier,
            // UserId fills Id, and FullName and Username fill Name and DisplayName. History,
            // linked accounts, gender and language go through ResolveUsing. Rank is ignored
            // explicitly and the catch-all ignores every member not listed.
            CreateMap<PublicProfile, CaUserProfile>(MemberList.Destination)
                .ForMember(dest => dest.AccountIdentifier, mo => mo.MapFrom(src => src.UserUserName))
                .ForMember(dest => dest.Alias1, mo => mo.MapFrom(src => src.Nickname))
                .ForMember(dest => dest.Id, mo => mo.MapFrom(src => src.UserId))
                .ForMember(dest => dest.WorkingHistory, options => options.ResolveUsing(src => src.WorkingPlaces))
                .ForMember(dest => dest.EducationHistory, options => options.ResolveUsing(src => src.Educations))
                .ForMember(dest => dest.LinkedAccounts, options => options.ResolveUsing(src => src.FriendsAlias))
                .ForMember(dest => dest.Gender, options => options.ResolveUsing(src => src.Gender))
                .ForMember(dest => dest.Language, options => options.ResolveUsing(src => src.Languages))
                //Name
                .ForMember(dest => dest.Name, mo => mo.MapFrom(src=>src.FullName))
                .ForMember(dest => dest.DisplayName, mo => mo.MapFrom(src => src.Username))
                .ForMember(dest => dest.Rank, mo => mo.Ignore())
                //Address Mapping
                .ForMember(dest => dest.Addresses,
                    o => o.MapFrom(src => src.CommunicationAddresses))
                .ForMember(dest => dest.PersonalData,
                    o => o.MapFrom<string>(src => src.PersonalData))
                .ForMember(dest => dest.Pictures,
                    o => o.MapFrom<List<CaPicture>>(src => src.Pictures))
                .ForMember(dest => dest.Groups,
                    o => o.MapFrom(src => src.Groups))
                .ForMember(dest => dest.LikedPages,
                    o => o.MapFrom(src => src.LikedPages))
                .ForAllOtherMembers(opt => opt.Ignore())
                ;
            // IncludeBase pulls in the Place-to-CaAddress configuration, so Street, HouseNumber,
            // Region and PhoneNumber1 come from that map, and this map adds FullAddress from the
            // location's Name.
            CreateMap<Location, CaAddress>(MemberList.Destination)
                .IncludeBase<Place, CaAddress>()
                .ForMember(dest => dest.FullAddress, mo => mo.MapFrom(src => src.Name))
                .ForAllOtherMembers(opt => opt.Ignore());

            // Session fields are renamed onto CaActiveSession: Anchor becomes Id, Ip becomes
            // IpAddress, Machine becomes DeviceHint and Agent becomes Browser.
            CreateMap<ActiveSession, CaActiveSession>(MemberList.Destination)
                .ForMember(dest => dest.Id, mo => mo.MapFrom(src => src.Anchor))
                .ForMember(dest => dest.CreationDate, mo => mo.MapFrom(src => src.SessionTimeInDate))
                .ForMember(dest => dest.LastAccessedDate, mo => mo.MapFrom(src => src.SessionLastActivityDate))
                .ForMember(dest => dest.IpAddress, mo => mo.MapFrom(src => src.Ip))
                .ForMember(dest => dest.DeviceHint, mo => mo.MapFrom(src => src.Machine))
                .ForMember(dest => dest.Browser, mo => mo.MapFrom(src => src.Agent))
                .ForAllOtherMembers(opt => opt.Ignore());

            // PostId becomes Id, OwnerId becomes ParentMatchingId and ReplyParticipants becomes
            // Participants. Nested members such as Reactions, Comments and Place are converted by
            // whichever maps this profile defines for their element types.
            CreateMap<Post, CaPost>(MemberList.Destination)
                .ForMember(dest => dest.Id, mo => mo.MapFrom(src => src.PostId))
                .ForMember(dest => dest.LastModificationOrDeleteTime, mo => mo.MapFrom(src => src.LastModifiedDate))
                .ForMember(dest => dest.ParentMatchingId, mo => mo.MapFrom(src => src.OwnerId))
                .ForMember(dest => dest.Reactions, mo => mo.MapFrom(src => src.Reactions))
                .ForMember(dest => dest.Attachments, mo => mo.MapFrom(src => src.Attachments))
                .ForMember(dest => dest.Comments, mo => mo.MapFrom(src => src.Comments))
                .ForMember(dest => dest.Location, mo => mo.MapFrom(src => src.Place))
                .ForMember(dest => dest.Participants, mo => mo.MapFrom(src => src.ReplyParticipants))
                .ForMember(dest => dest.Owner, mo => mo.MapFrom(src => src.Owner))
                .ForMember(dest => dest.PostType, mo => mo.MapFrom(src => src.PostType))
                .ForAllOtherMembers(opt => opt.Ignore());

            // Every destination member is ignored, so an attachment mapped here yields a
            // CaFileInfo holding only its default values.
            CreateMap<FbAttachment, CaFileInfo>()
                .ForMember(dest => dest.FileType, mo => mo.Ignore())
                .ForMember(dest => dest.File, mo => mo.Ignore())
                .ForMember(dest => dest.ParentMatchingId, mo => mo.Ignore())
                .ForAllOtherMembers(opt => opt.Ignore());
            
            // A comment is mapped onto the same CaPost type as a post, with PostType fixed to
            // Comment. Its creation-date string goes through GetDeliveryReadOrCreationDate, so an
            // unparsable date leaves DeliveryOrReadTimestamp null.
            CreateMap<Comment, CaPost>(MemberList.Destination)
                        .ForMember(dest => dest.Title, mo => mo.Ignore())
                        .ForMember(dest => dest.Id, mo => mo.MapFrom(src => src.CommentId))
                        .ForMember(dest => dest.PostType, mo => mo.MapFrom(src => CaPostType.Comment))
                        .ForMember(dest => dest.BodyText, mo => mo.MapFrom(src => src.PostMessage))
                        .ForMember(dest => dest.ParentMatchingId, mo => mo.MapFrom(src => src.FromId))
                        .ForMember(dest => dest.DeliveryOrReadTimestamp,
                            mo => mo.MapFrom(src => GetDeliveryReadOrCreationDate(src.CommentCreationDate)))
                        .ForMember(dest => dest.Owner, mo => mo.MapFrom(src => src.FromUser))
                        .ForMember(dest => dest.Participants, mo => mo.MapFrom(src => src.ReplyParticipants))
                        .ForMember(dest => dest.Attachments, mo => mo.MapFrom(src => src.Attachments))
                        .ForMember(dest => dest.Reactions, mo => mo.MapFrom(src => src.Reactions))
                        .ForAllOtherMembers(opt => opt.Ignore());

            // Coordinate is mapped from the whole Place object, which routes it through the
            // Place-to-CaCoordinate map further down.
            CreateMap<Place, CaLocation>(MemberList.Destination)
                .ForMember(dest => dest.Coordinate, mo => mo.MapFrom(src => src))
                .ForMember(dest => dest.Address, mo => mo.MapFrom(src => src.Address))
                .ForAllOtherMembers(opt => opt.Ignore());

            // Only street, house number, region and phone are copied; the place's phone number
            // lands in PhoneNumber1.
            CreateMap<Place, CaAddress>(MemberList.Destination)
                .ForMember(dest => dest.Street, mo => mo.MapFrom(src => src.Street))
                .ForMember(dest => dest.HouseNumber, mo => mo.MapFrom(src => src.HouseNumber))
                .ForMember(dest => dest.Region, mo => mo.MapFrom(src => src.Region))
                .ForMember(dest => dest.PhoneNumber1, mo => mo.MapFrom(src => src.PhoneNumber))
                .ForAllOtherMembers(opt => opt.Ignore());

            // Latitude and Longitude are read from the nested Coordinates object of the place.
            CreateMap<Place, CaCoordinate>(MemberList.Destination)
                .ForMember(dest => dest.Latitude, mo => mo.MapFrom(src => src.Coordinates.Latitude))
                .ForMember(dest => dest.Longitude, mo => mo.MapFrom(src => src.Coordinates.Longitude))
                .ForAllOtherMembers(opt => opt.Ignore());
           
            // The reaction type is derived from the last word of ProfileNode.Info by
            // IdentifyReactionType. The participant comes from the same TranslatedMember through
            // the CaParticipant map that follows.
            CreateMap<TranslatedMember, CaSocialReaction>(MemberList.Destination)
                .ForMember(dest => dest.Type, mo => mo.MapFrom(src => IdentifyReactionType(src.ProfileNode.Info)))
                .ForMember(dest => dest.Participant, mo => mo.MapFrom(src => src))
                .ForAllOtherMembers(opt => opt.Ignore());

            // The same UserId fills both MatchingId and ParticipantIdentifier, and IsRemote is
            // always set to false.
            CreateMap<TranslatedMember, CaParticipant>(MemberList.Destination)
                .ForMember(dest => dest.MatchingId, mo => mo.MapFrom(src => src.ProfileNode.UserId))
                .ForMember(dest => dest.ParticipantIdentifier, mo => mo.MapFrom(src => src.ProfileNode.UserId))
                .ForMember(dest => dest.IsRemote, mo => mo.UseValue(false))
                .ForAllOtherMembers(opt => opt.Ignore());

            // A photo becomes a CaSocialFile with FileType Image and a CaFile built from the
            // source URL. AfterMap runs after the members are mapped, so File already exists when
            // the download flag is set. Because GetCaFileFromUrl always leaves Md5 null, the flag
            // ends up Pending exactly when the source file status is not None.
            CreateMap<Photo, CaSocialFile>(MemberList.Destination)
                .ForMember(dest => dest.Id, mo => mo.MapFrom(src => src.PhotoId))
                .ForMember(dest => dest.Parent, mo => mo.MapFrom(src => src.Parent))
                .ForMember(dest => dest.Location, mo => mo.MapFrom(src => src.Place))
                .ForMember(dest => dest.FileType, mo => mo.MapFrom(src => FileTypes.Image))
                .ForMember(dest => dest.File, mo => mo.MapFrom(src => GetCaFileFromUrl(src.Source)))
                .ForMember(dest => dest.ParentMatchingId, options => options.MapFrom(src => src.OwnerId))
                .ForMember(dest => dest.SocialPosts, mo => mo.MapFrom(x => x.SocialPosts))
                .ForMember(dest => dest.Reactions, mo => mo.MapFrom(src => src.Reactions))
                .ForMember(dest => dest.SharedWith, mo => mo.MapFrom(src => src.SharedWith))
                .AfterMap((src, dest) => GetPhotoDownloadFlag(src, dest))
                .ForAllOtherMembers(opt => opt.Ignore());

            // This map mirrors the photo map but uses VideoId, FileType Video and
            // GetVideoDownloadFlag.
            CreateMap<Video, CaSocialFile>(MemberList.Destination)
                .ForMember(dest => dest.Id, mo => mo.MapFrom(src => src.VideoId))
                .ForMember(dest => dest.Parent, mo => mo.MapFrom(src => src.Parent))
                .ForMember(dest => dest.Location, mo => mo.MapFrom(src => src.Place))
                .ForMember(dest => dest.FileType, mo => mo.MapFrom(src => FileTypes.Video))
                .ForMember(dest => dest.File, mo => mo.MapFrom(src => GetCaFileFromUrl(src.Source)))
                .ForMember(dest => dest.ParentMatchingId, options => options.MapFrom(src => src.OwnerId))
                .ForMember(dest => dest.SocialPosts, mo => mo.MapFrom(x => x.SocialPosts))
                .ForMember(dest => dest.Reactions, mo => mo.MapFrom(src => src.Reactions))
                .ForMember(dest => dest.SharedWith, mo => mo.MapFrom(src => src.SharedWith))
                .AfterMap((src, dest) => GetVideoDownloadFlag(src, dest))
                .ForAllOtherMembers(opt => opt.Ignore());

            // Only the Title carries over into CaActivity.
            CreateMap<Activity, CaActivity>(MemberList.Destination)
                .ForMember(dest => dest.Title, mo => mo.MapFrom<string>(src => src.Title))
                .ForAllOtherMembers(opt => opt.Ignore());

            // An activity mapped as a post gets only its PostType, taken from ActivityType; the
            // listed ignores and the catch-all leave every other member at its default.
            CreateMap<Activity, CaPost>(MemberList.Destination)
                .ForMember(dest => dest.Title, mo => mo.Ignore())
                .ForMember(dest => dest.ParentMatchingId, mo => mo.Ignore())
                .ForMember(dest => dest.Owner, mo => mo.Ignore())
                .ForMember(dest => dest.Id, mo => mo.Ignore())                        
                .ForMember(dest => dest.DeliveryOrReadTimestamp, mo => mo.Ignore())                        
                .ForMember(dest => dest.LastModificationOrDeleteTime, mo => mo.Ignore())
                .ForMember(dest => dest.BodyText, mo => mo.Ignore())
                .ForMember(dest => dest.PostType, mo => mo.MapFrom(src => src.ActivityType))
                .ForAllOtherMembers(opt => opt.Ignore());

            
            // An activity read as a search entry uses its Title as the search term, the access
            // link as Url and ActionTimestamp as SearchTime.
            CreateMap<Activity, CaSearchHistory>(MemberList.Destination)
                .ForMember(dest => dest.Term, mo => mo.MapFrom(src => src.Title))
                .ForMember(dest => dest.Url, mo => mo.MapFrom(src => src.Access.ApplicationLink))
                .ForMember(dest => dest.SearchTime, mo => mo.MapFrom(src => src.ActionTimestamp))
                .ForAllOtherMembers(opt => opt.Ignore());

            // FriendName is split on single spaces: "Ana Maria Lopez" gives FirstName "Ana" and
            // LastName "Maria", with later words dropped. A one-word name gives a null LastName.
            // Tokens are mapped into Addresses with an explicit IEnumerable<string> source type,
            // and Relationships come from GetRelationsList.
            CreateMap<FacebookFriend, CaContact>(MemberList.Destination)
                .ForMember(dest => dest.FirstName, mo => mo.MapFrom(src => src.FriendName.Split(' ').First()))
                .ForMember(dest => dest.MiddleName, mo => mo.Ignore())
                .ForMember(dest => dest.LastName, mo => mo.MapFrom(src => src.FriendName.Split(' ').Skip(1).FirstOrDefault()))
                .ForMember(dest => dest.Organization, mo => mo.Ignore())
                .ForMember(dest => dest.Addresses, mo => mo.MapFrom<IEnumerable<string>>(src => src.Tokens))
                .ForMember(dest => dest.VoipPhoneNumbers, mo => mo.Ignore())                       
                .ForMember(dest => dest.Notes, mo => mo.Ignore())
                .ForMember(dest => dest.Relationships, mo => mo.MapFrom(src => src.GetRelationsList()))
                .ForMember(dest => dest.PhotoContactId, mo => mo.Ignore())
                .ForMember(dest => dest.ParentMatchingId, mo => mo.MapFrom(src => src.Id))
                .ForMember(dest => dest.Pictures, mo => mo.Ignore())
                .ForAllOtherMembers(opt => opt.Ignore());

            // HomeCity fills both FullAddress and City, HomeCountry fills Country, and the
            // friend's Id becomes ParentMatchingId.
            CreateMap<FacebookFriend, CaAddress>(MemberList.Destination)
                .ForMember(dest => dest.FullAddress, mo => mo.MapFrom(src => src.HomeCity))
                .ForMember(dest => dest.City, mo => mo.MapFrom(src => src.HomeCity))
                .ForMember(dest => dest.Country, mo => mo.MapFrom(src => src.HomeCountry))
                .ForMember(dest => dest.PoBox, mo => mo.Ignore())
                .ForMember(dest => dest.Region, mo => mo.Ignore())
                .ForMember(dest => dest.Street, mo => mo.Ignore())
                .ForMember(dest => dest.HouseNumber, mo => mo.Ignore())                        
                .ForMember(dest => dest.ParentMatchingId, mo => mo.MapFrom(src => src.Id))
                .ForMember(dest => dest.Notes, mo => mo.Ignore())
                .ForAllOtherMembers(opt => opt.Ignore());

            // Each friend gets a fresh, empty CaFile tagged as an image; no friend data is copied
            // into it.
            CreateMap<FacebookFriend, CaFileInfo>(MemberList.Destination)
                .ForMember(dest => dest.File, mo => mo.MapFrom<CaFile>(src => new CaFile()))
                .ForMember(dest => dest.FileType, mo => mo.MapFrom(src => FileTypes.Image))
                .ForAllOtherMembers(opt => opt.Ignore());

           
            // ThreadId becomes Id, and the thread's Calls fill the conversation's Phonecalls.
            CreateMap<FacebookThread, CaConversation>(MemberList.Destination)
                .ForMember(dest => dest.Id, mo => mo.MapFrom(src => src.ThreadId))
                .ForMember(dest => dest.Participants, mo => mo.MapFrom(src => src.Participants))
                .ForMember(dest => dest.Messages, mo => mo.MapFrom(src => src.Messages))
                .ForMember(dest => dest.Phonecalls, mo => mo.MapFrom(src => src.Calls))
                .ForAllOtherMembers(opt => opt.Ignore());

            // The Delivered value becomes DeliveryOrReadTimestamp; EventId and ParentMatchingId
            // stay at their defaults.
            CreateMap<FacebookMessage, CaMessage>(MemberList.Destination)
                .ForMember(dest => dest.Id, mo => mo.MapFrom(src => src.MessageId))                                              
                .ForMember(dest => dest.DeliveryOrReadTimestamp, mo => mo.MapFrom(src => src.Delivered))
                .ForMember(dest => dest.EventId, mo => mo.Ignore())
                .ForMember(dest => dest.ParentMatchingId, mo => mo.Ignore())
                .ForMember(dest => dest.Attachments, mo => mo.MapFrom(src => src.Attachments))
                .ForAllOtherMembers(opt => opt.Ignore());

            // A message can also be read as a call, with MessageId as Id and SenderId as CallerId.
            CreateMap<FacebookMessage, CaCall>(MemberList.Destination)
                .ForMember(dest => dest.Id, mo => mo.MapFrom(src => src.MessageId))                        
                .ForMember(dest => dest.CallerId, mo => mo.MapFrom(src => src.SenderId))
                .ForAllOtherMembers(opt => opt.Ignore());

            // The Details of an added file become the File, always tagged as an image.
            CreateMap<AddFileResult, CaFileInfo>(MemberList.Destination)
                .ForMember(d => d.File, o => o.MapFrom(s => s.Details))
                .ForMember(d => d.FileType, o => o.MapFrom(s => FileTypes.Image))
                .ForAllOtherMembers(o => o.Ignore());

            // The geo name becomes DisplayName and Position becomes Coordinate; Type, Version and
            // Address are ignored.
            CreateMap<GeoDataDto, CaLocation>(MemberList.Destination)
                .ForMember(dest => dest.DisplayName, mo => mo.MapFrom(src => src.Name))
                .ForMember(dest => dest.Type, mo => mo.Ignore())
                .ForMember(dest => dest.Coordinate, mo => mo.MapFrom(src => src.Position))
                .ForMember(dest => dest.Version, mo => mo.Ignore())
                .ForMember(dest => dest.Address, mo => mo.Ignore())
                .ForAllOtherMembers(opt => opt.Ignore());

            // With no member overrides, this map relies on AutoMapper's name matching between
            // GeoPoint and CaCoordinate. Destination-member validation reports any CaCoordinate
            // member left unmatched.
            CreateMap<GeoPoint, CaCoordinate>(MemberList.Destination);
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Converts a date string through FacebookExtension.FacebookToEpoch and divides a non-null
        /// result by 1000, so 1500000000000 becomes 1500000000. A null conversion result passes
        /// through as null.
        /// </summary>
        private static double? GetDeliveryReadOrCreationDate(string date)
        {
            var readAt = FacebookExtension.FacebookToEpoch(date);
            return readAt != null ? readAt / 1000 : null;
        }

        private CaReactionType IdentifyReactionType(string str)
        {
            // The reaction word is taken as the last space-separated token of the text. For "x y
            // love" that token is "love" and the result is Love.
            var values = str.Split(' ').ToList();
            var type = values[values.Count - 1];

            // Matching is exact and case-sensitive, so "Love" or "likes" do not hit any case.
            switch (type)
            {
                case "like":
                    {
                        return CaReactionType.Like;
                    }
                case "smile":
                    {
                        return CaReactionType.Smile;
                    }
                case "laugh":
                    {
                        return CaReactionType.Laugh;
                    }
                case "love":
                    {
                        return CaReactionType.Love;
                    }
                case "wow":
                    {
                        return CaReactionType.Wow;
                    }
                case "sad":
                    {
                        return CaReactionType.Sad;
                    }
                case "anger":
                    {
                        return CaReactionType.Anger;
                    }
            }
            // Any unmatched word, including the empty token left by an empty string, falls back to
            // Like.
            return CaReactionType.Like;
        }
        #endregion

        /// <summary>
        /// The extension is whatever follows the last '.', so "a/pic.jpg" gives "jpg" and
        /// "pic.jpg?x=1" gives "jpg?x=1". A URL without a dot yields the whole URL. Hashes are left
        /// null and Size is 0, and the null Md5 is what the download-flag helpers test.
        /// </summary>
        private static CaFile GetCaFileFromUrl(string url)
        {
            var tokens = url.Split('.');
            return new CaFile { Extension = tokens[tokens.Length - 1], Md5 = null, Sha1 = null, Size = 0 };
        }

        /// <summary>
        /// Called from the photo map's AfterMap, this needs dest.File already populated. It resets
        /// the status to None, then marks it Pending when no Md5 is present and the source file
        /// status is not None. It changes dest in place and returns that same object.
        /// </summary>
        private static CaSocialFile GetPhotoDownloadFlag(Photo src, CaSocialFile dest)
        {
            dest.File.DownloadStatus = DownloadStatus.None;
            if (dest.File.Md5 == null && (src.File.Status != FbFileStatus.None))
            {
                dest.File.DownloadStatus = DownloadStatus.Pending;
            }
            return dest;
        }

        /// <summary>
        /// This is the video counterpart of GetPhotoDownloadFlag, with the same reset-then-Pending
        /// rule applied to the video's file status.
        /// </summary>
        private static CaSocialFile GetVideoDownloadFlag(Video src, CaSocialFile dest)
        {
            dest.File.DownloadStatus = DownloadStatus.None;
            if (dest.File.Md5 == null && (src.File.Status != FbFileStatus.None))
            {
                dest.File.DownloadStatus = DownloadStatus.Pending;
            }
            return dest;
        }
    }
}
