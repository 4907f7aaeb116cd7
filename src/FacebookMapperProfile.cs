/*
 * Registers AutoMapper maps that turn Facebook data objects (profiles, sessions, posts, comments,
 * attachments, photos, videos, activities, friends, message threads and geodata) into the Ca*
 * model types. Every map is declared in the constructor of this one Profile. At mapping time,
 * nested members are converted by whichever registered map matches their source and destination
 * types, so one Post call can also pass through the place, comment and reaction maps. Most maps
 * set chosen members explicitly, ignore the rest, and turn blank strings into null. Helper methods
 * of this partial class build files, types, participants, messages and calls, while
 * SelectedPropertiesToCaExtra builders feed AdditionalInfo.
 */
using AutoMapper;
using CloudAnalyzer.Models;
using System;
using System.Linq;
using EvraTro.DataSource.FacebookDS.DataObjects;
using EvraTro.DataSource.FacebookDS.Properties;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;
using EvraTro.DataSource.FacebookDS.Activities;
using DataSources.Common.Mappings;
using CloudAnalyzer.Models.Models;

namespace EvraTro.DataSource.FacebookDS
{
    public partial class FacebookMapperProfile : Profile
    {
        /// <summary>
        /// The order of the CreateMap calls does not decide which map a nested member uses.
        /// AutoMapper looks that up by source and destination type pair, so a map may refer to one
        /// declared further down.
        /// </summary>
        public FacebookMapperProfile()
        {
            // Each ForMember pairs a PublicProfile member with a conversion and a Resources label.
            // List-valued members are joined with ", ", so ["Alpha", "Beta"] becomes "Alpha,
            // Beta", and a null list stays null instead of becoming an empty string. Relationship,
            // FromStr and Religion pass through unchanged. This single builder instance is shared
            // by every PublicProfile mapping.
            var profileContactExtra = new SelectedPropertiesToCaExtra<PublicProfile, CaUserProfile>()
                .ForMember((s, d) => s.Relationship, v => v, Resources.RelationshipStatus_T)
                .ForMember((s, d) => s.FromStr, v => v, Resources.Hometown_T)
                .ForMember((s, d) => s.Education, v => v != null ? string.Join(", ", v) : null, Resources.Education_T)
                .ForMember((s, d) => s.Language, v => v != null ? string.Join(", ", v) : null, Resources.Languages_T)
                .ForMember((s, d) => s.InterestedIn, v => v != null ? string.Join(", ", v) : null, Resources.InterestedIn_T)
                .ForMember((s, d) => s.Family, v => v != null ? string.Join(", ", v) : null, Resources.Family_T)
                .ForMember((s, d) => s.Work, v => v != null ? string.Join(", ", v) : null, Resources.Work_T)
                .ForMember((s, d) => s.Religion, v => v, Resources.Religion_T)
                .ForMember((s, d) => s.Groups, v => v != null ? string.Join(", ", v) : null, Resources.UserGroups_T)
                .ForMember((s, d) => s.Likes, v => v != null ? string.Join(", ", v) : null, Resources.UserLikedPages_T);

            // These checks use IsNullOrEmpty, so a whitespace-only name such as "  " is kept here,
            // unlike in the friend map. A non-empty email becomes a one-element Emails array,
            // while an empty one leaves Emails null rather than an empty array. A non-null
            // location is wrapped the same way and then converted to CaAddress by the map for its
            // type.
            CreateMap<PublicProfile, CaUserProfile>()
                           .ForMember(dest => dest.Identifier, s => s.MapFrom(p => !string.IsNullOrEmpty(p.userName) ? p.userName : null))
                           .ForMember(dest => dest.FirstName, s => s.MapFrom(p => !string.IsNullOrEmpty(p.firstName) ? p.firstName : null))
                           .ForMember(dest => dest.LastName, s => s.MapFrom(p => !string.IsNullOrEmpty(p.lastName) ? p.lastName : null))
                           .ForMember(dest => dest.Gender, s => s.MapFrom(p => !string.IsNullOrEmpty(p.gender) ? p.gender : null))
                           .ForMember(dest => dest.Description, s => s.MapFrom(p => !string.IsNullOrEmpty(p.bio) ? p.bio : null))
                           .ForMember(dest => dest.Emails, s => s.MapFrom(p => !string.IsNullOrEmpty(p.email) ? new[] { p.email } : null))
                           .ForMember(dest => dest.Addresses, s => s.MapFrom(p => p.location != null ? new[] { p.location } : null))
                           .ForMember(dest => dest.AdditionalInfo, s => s.MapFrom(profileContactExtra))
                           .ForAllOtherMembers(d => d.Ignore());
            
            // Only the single Address string is copied. City, Country, Street and every other
            // CaAddress member keep their defaults.
            CreateMap<Location, CaAddress>()
                .ForMember(dest => dest.Address, s => s.MapFrom(p => p.address))
                .ForAllOtherMembers(d => d.Ignore());

            // The IP check uses IsNullOrWhiteSpace, so "  " becomes null. Device type and browser
            // are nulled only when they are empty. Created and updated times are copied unchanged.
            CreateMap<ActiveSession, CaActiveSession>()
                           .ForMember(dest => dest.DeviceType, s => s.MapFrom(p => !string.IsNullOrEmpty(p.device_type) ? p.device_type : null))
                           .ForMember(dest => dest.CreatedTime, s => s.MapFrom(p => p.created_time))
                           .ForMember(dest => dest.UpdatedTime, s => s.MapFrom(p => p.updated_time))
                           .ForMember(dest => dest.Ip, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.ip_address) ? p.ip_address : null))
                           .ForMember(dest => dest.Browser, s => s.MapFrom(p => !string.IsNullOrEmpty(p.browser) ? p.browser : null))
                           .ForAllOtherMembers(d => d.Ignore());

            // These three Post members go into AdditionalInfo with a null label instead of a
            // Resources string.
            var itemSelectedProps = new SelectedPropertiesToCaExtra<Post, CaPost>()
               .ForMember(s => s.Description, null)
               .ForMember(s => s.Story, null)
               .ForMember(s => s.Name, null);
            // A blank id or message becomes null. Files come from GenerateFiles, which receives
            // both media and attachments. Type comes from GetType, with attachments passed as its
            // second argument and the other two arguments null. Comments, place, tags and author
            // are converted by the maps for their own types, so a post's comments go through the
            // Comment-to-CaPost map below.
            CreateMap<Post, CaPost>()
                           .ForMember(dest => dest.Identifier, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.id) ? p.id : null))
                           .ForMember(dest => dest.CreateTime, s => s.MapFrom(p => p.created_time))
                           .ForMember(dest => dest.Text, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.message) ? p.message : null))
                           .ForMember(dest => dest.AdditionalInfo, s => s.MapFrom(itemSelectedProps))
                           .ForMember(dest => dest.SocialReactions, s => s.MapFrom(p => p.reactions))
                           .ForMember(dest => dest.Files, s => s.MapFrom(p => GenerateFiles(p.media, p.attachments)))
                           .ForMember(dest => dest.Comments, s => s.MapFrom(p => p.comments))
                           .ForMember(dest => dest.Location, s => s.MapFrom(p => p.place))
                           .ForMember(dest => dest.TaggedUsers, s => s.MapFrom(p => p.with_tags))
                           .ForMember(dest => dest.Author, s => s.MapFrom(p => p.from))
                           .ForMember(dest => dest.Type, s => s.MapFrom(p => GetType(null, p.attachments, null)))
                           .ForAllOtherMembers(d => d.Ignore());

            // When id is blank the attachment type stands in as Identifier, so id "" with type
            // "photo" gives "photo". Type is fixed to Unspecified. AfterMap runs
            // CombineAttachments only after SavedAs and Url have been filled, so it sees those
            // values.
            CreateMap<FbAttachment, CaFileInfo>()
                            .ForMember(dest => dest.Identifier, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.id) ? p.id : p.type))
                            .ForMember(dest => dest.Type, s => s.MapFrom(p => FileTypes.Unspecified))
                            .ForMember(dest => dest.SavedAs, s => s.MapFrom(p => profileMedia(p.media)))
                            .ForMember(dest => dest.Url, s => s.MapFrom(p => GetMediaLink(p.media)))
                            .AfterMap((s, d) => CombineAttachments(s, d))
                            .ForAllOtherMembers(d => d.Ignore());

            // A comment becomes a CaPost like a post does. Its single attachment goes into the
            // first argument of GetType and of GenerateFiles, the reverse of the Post map, which
            // passes attachments second. message_tags feed TaggedUsers.
            CreateMap<Comment, CaPost>()
                            .ForMember(dest => dest.Identifier, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.id) ? p.id : null))
                            .ForMember(dest => dest.Text, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.message) ? p.message : null))
                            .ForMember(dest => dest.CreateTime, s => s.MapFrom(p => p.created_time))
                            .ForMember(dest => dest.Author, s => s.MapFrom(p => p.from))
                            .ForMember(dest => dest.Type, s => s.MapFrom(p => GetType(p.attachment, null, null)))
                            .ForMember(dest => dest.Files, s => s.MapFrom(p => GenerateFiles(p.attachment, null)))
                            .ForMember(dest => dest.TaggedUsers, s => s.MapFrom(p => p.message_tags))
                            .ForMember(dest => dest.SocialReactions, s => s.MapFrom(p => p.reactions))
                            .ForAllOtherMembers(d => d.Ignore());

            // Coordinate and Address are both read from the same location member, each converted
            // by the map registered for its destination type.
            CreateMap<Place, CaLocation>()
                .ForMember(dest => dest.Coordinate, s => s.MapFrom(p => p.location))
                .ForMember(dest => dest.Address, s => s.MapFrom(p => p.location))
                .ForAllOtherMembers(d => d.Ignore());

            // Street and Address receive the same value. For example, a street of "  " leaves both
            // null, while "Main St" fills both.
            CreateMap<Place, CaAddress>()
                .ForMember(dest => dest.City, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.location.city) ? p.location.city : null))
                .ForMember(dest => dest.Country, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.location.country) ? p.location.country : null))
                .ForMember(dest => dest.Street, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.location.street) ? p.location.street : null))
                .ForMember(dest => dest.Address, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.location.street) ? p.location.street : null))
                .ForAllOtherMembers(d => d.Ignore());

            // Latitude and longitude are copied from location without conversion. Every other
            // coordinate member is ignored.
            CreateMap<Place, CaCoordinate>()
                .ForMember(dest => dest.Latitude, s => s.MapFrom(p => p.location.latitude))
                .ForMember(dest => dest.Longitude, s => s.MapFrom(p => p.location.longitude))
                .ForAllOtherMembers(d => d.Ignore());

            // The reaction type goes through GetReaction. User is built by CreateCaParticipant
            // rather than by the TranslatedMember-to-CaParticipant map declared next.
            CreateMap<TranslatedMember, CaSocialReaction>()
                .ForMember(dest => dest.ReactionType, s => s.MapFrom(p => GetReaction(p.reactionType)))
                .ForMember(dest => dest.User, s => s.MapFrom(p => CreateCaParticipant(p)))
                .ForAllOtherMembers(d => d.Ignore());
            // IsOwner is set to false for every participant produced by this map, whatever the
            // source holds.
            CreateMap<TranslatedMember, CaParticipant>()
                                            .ForMember(dest => dest.Identifier, s => s.MapFrom(p => p.id))
                                            .ForMember(dest => dest.Name, s => s.MapFrom(p => p.name))
                                            .ForMember(dest => dest.IsOwner, s => s.MapFrom(p => false))
                                            .ForAllOtherMembers(d => d.Ignore());

            // Album id and album name get the literal labels "Album ID" and "Album". Width and
            // height get a null label.
            var photoSelectedProps = new SelectedPropertiesToCaExtra<Photo, CaSocialFile>()
                .ForMember(s => s.AlbumId, "Album ID")
                .ForMember(s => s.Width, null)
                .ForMember(s => s.Height, null)
                .ForMember(s => s.AlbumName, "Album");

            // A photo's Type is fixed to Image. pImages feeds both SavedAs, during member mapping,
            // and Size, which AfterMap sets once all other members are done. Comments come from
            // pComments and reactions from pLikes.
            CreateMap<Photo, CaSocialFile>()
                                .ForMember(dest => dest.Identifier, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.id) ? p.id : null))
                                .ForMember(dest => dest.CreateTime, s => s.MapFrom(p => p.created_time))
                                .ForMember(dest => dest.Modified, s => s.MapFrom(p => p.updated_time))
                                .ForMember(dest => dest.Title, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.name) ? p.name : null))
                                .ForMember(dest => dest.Location, s => s.MapFrom(p => p.place))
                                .ForMember(dest => dest.AdditionalInfo, s => s.MapFrom(photoSelectedProps))
                                .ForMember(dest => dest.Type, s => s.MapFrom(p => FileTypes.Image))
                                .ForMember(dest => dest.SavedAs, s => s.MapFrom(p => profileMedia(p.pImages)))
                                .ForMember(dest => dest.Url, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.link) ? p.link : null))
                                .ForMember(dest => dest.Comments, s => s.MapFrom(p => p.pComments))
                                .ForMember(dest => dest.SocialReactions, s => s.MapFrom(p => p.pLikes))
                                .ForMember(dest => dest.Author, s => s.MapFrom(p => p.from))
                                .AfterMap((s, d) => d.Size = ProfilePhotoPersonalSize(s.pImages))
                                .ForAllOtherMembers(d => d.Ignore());

            // A video contributes only its width and height to AdditionalInfo, both with null
            // labels.
            var videoSelectedProps = new SelectedPropertiesToCaExtra<Video, CaSocialFile>()
                .ForMember(s => s.Width, null)
                .ForMember(s => s.Height, null);
            
            // The video map mirrors the photo map, with Type fixed to Video and Url taken from
            // source instead of link. SavedAs and Size are both still derived from pImages.
            CreateMap<Video, CaSocialFile>()
                                .ForMember(dest => dest.Identifier, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.id) ? p.id : null))
                                .ForMember(dest => dest.CreateTime, s => s.MapFrom(p => p.created_time))
                                .ForMember(dest => dest.Modified, s => s.MapFrom(p => p.updated_time))
                                .ForMember(dest => dest.Title, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.title) ? p.title : null))
                                .ForMember(dest => dest.Location, s => s.MapFrom(p => p.place))
                                .ForMember(dest => dest.AdditionalInfo, s => s.MapFrom(videoSelectedProps))
                                .ForMember(dest => dest.Type, s => s.MapFrom(p => FileTypes.Video))
                                .ForMember(dest => dest.SavedAs, s => s.MapFrom(p => profileMedia(p.pImages)))
                                .ForMember(dest => dest.Url, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.source) ? p.source : null))
                                .ForMember(dest => dest.Comments, s => s.MapFrom(p => p.comments))
                                .ForMember(dest => dest.SocialReactions, s => s.MapFrom(p => p.likes))
                                .ForMember(dest => dest.Author, s => s.MapFrom(p => p.from))
                                .AfterMap((s, d) => d.Size = ProfilePhotoPersonalSize(s.pImages))
                                .ForAllOtherMembers(d => d.Ignore());

            // A blank title leaves Title null, and a blank description leaves Description null.
            CreateMap<Activity, CaActivity>()
                .ForMember(dest => dest.Identifier, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.id) ? p.id : null))
                .ForMember(dest => dest.Title, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.title) ? p.title : null))
                .ForMember(dest => dest.Description, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.description) ? p.description : null))
                .ForMember(dest => dest.DateTime, s => s.MapFrom(p => p.start_time))
                .ForAllOtherMembers(d => d.Ignore());

            // Only Description reaches AdditionalInfo here, because the CaPost built from an
            // activity has no member of its own for it.
            var activityItemSelectedProps = new SelectedPropertiesToCaExtra<Activity, CaPost>()
                .ForMember(s=>s.Description,null);
            
            // The activity title becomes the post Text. Type is fixed to Event for every activity
            // mapped to CaPost, and start_time is not used here, unlike the CaActivity map.
            CreateMap<Activity, CaPost>()
                .ForMember(dest => dest.Identifier, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.id) ? p.id : null))
                .ForMember(dest => dest.Text, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.title) ? p.title : null))
                .ForMember(dest => dest.AdditionalInfo, s => s.MapFrom(activityItemSelectedProps))
                .ForMember(dest => dest.CreateTime, s => s.MapFrom(p => p.created_time))
                .ForMember(dest => dest.Type, s => s.MapFrom(p => CaSocialActivityType.Event))
                .ForAllOtherMembers(d => d.Ignore());

            // Audience is the only member copied into AdditionalInfo for search history.
            var activitySelectedProps = new SelectedPropertiesToCaExtra<Activity,CaSearchHistory>()
                .ForMember(s => s.Audience, null);
            // Text joins title and description only when the title is non-blank. Title "Run" with
            // description "5k" gives "Run : 5k", a null description gives "Run : ", and a blank
            // title gives null even when a description is set.
            CreateMap<Activity, CaSearchHistory>()
                .ForMember(dest => dest.Identifier, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.id) ? p.id : null))
                .ForMember(dest => dest.Text, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.title) ? string.Format("{0} : {1}", p.title, p.description) : null))
                .ForMember(dest => dest.AdditionalInfo, s => s.MapFrom(activitySelectedProps))
                .ForMember(dest => dest.Time, s => s.MapFrom(p => p.start_time))
                .ForAllOtherMembers(d => d.Ignore());

            // Unlike the profile map, every string check here uses IsNullOrWhiteSpace, so
            // whitespace-only names become null. Addresses wraps the whole friend rather than its
            // location. Relation comes from the one-argument GetType over relationship_status, and
            // Images from GetImageFriend.
            CreateMap<FacebookFriend, CaContact>()
                            .ForMember(dest => dest.Identifier, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.id) ? p.id : null))
                            .ForMember(dest => dest.FirstName, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.first_name) ? p.first_name : null))
                            .ForMember(dest => dest.LastName, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.last_name) ? p.last_name : null))
                            .ForMember(dest => dest.Description, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.bio) ? p.bio : null))
                            .ForMember(dest => dest.Gender, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.gender) ? p.gender : null))
                            .ForMember(dest => dest.Emails, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.email) ? new[] { p.email } : null))
                            .ForMember(dest => dest.Addresses, s => s.MapFrom(p => p.location != null ? new[] { p } : null))
                            .ForMember(dest => dest.Relation, s => s.MapFrom(p => GetType(p.relationship_status)))
                            .ForMember(dest => dest.Images, s => s.MapFrom(p => GetImageFriend(p)))
                            .ForAllOtherMembers(d => d.Ignore());

            // Like the Place map, this reads p.location.* directly. It is reached from
            // CaContact.Addresses, which maps a friend with a location as a one-element array.
            CreateMap<FacebookFriend, CaAddress>()
              .ForMember(dest => dest.City, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.location.city) ? p.location.city : null))
              .ForMember(dest => dest.Country, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.location.country) ? p.location.country : null))
              .ForMember(dest => dest.Street, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.location.street) ? p.location.street : null))
              .ForMember(dest => dest.Address, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.location.street) ? p.location.street : null))
              .ForAllOtherMembers(d => d.Ignore());

            // A friend maps to a CaFileInfo of type Image whose SavedAs comes from PImages. Every
            // other file member is ignored.
            CreateMap<FacebookFriend, CaFileInfo>()
                .ForMember(dest => dest.Type, s => s.MapFrom(p => FileTypes.Image))
                .ForMember(dest => dest.SavedAs, s => s.MapFrom(p => profileMedia(p.PImages)))
                .ForAllOtherMembers(d => d.Ignore());

            // Messages and Calls are both built from the thread's body, dateTime, senderGuid,
            // received and read, and SetCalls also receives participants. For Title, more than one
            // translated member gives null, and exactly one named "Ann" gives "Ann". With null
            // participants or an empty member list, senderGuid is used.
            CreateMap<FacebookThread, CaConversation>()
                .ForMember(dest => dest.Participants, s => s.MapFrom(p => (SetParticipants(p.participants))))
                .ForMember(dest => dest.Messages, s => s.MapFrom(p => UserMessages(p.body, p.dateTime, p.senderGuid, p.received, p.read, null)))
                .ForMember(dest => dest.Calls, s => s.MapFrom(p => SetCalls(p.body, p.dateTime, p.senderGuid, p.received, p.read, p.participants, null)))
                .ForMember(dest => dest.Title, s => s.MapFrom(p => p.participants != null && p.participants.TranslatedMembers.Count() > 1 ? null : p.participants != null && p.participants.TranslatedMembers.FirstOrDefault() != null ? p.participants.TranslatedMembers.First().name : p.senderGuid))
                .ForAllOtherMembers(d => d.Ignore());

            // A blank externalID falls back to ItemKey, so every message gets an Identifier from
            // one of the two. Files come from SetAttachments, which is passed snippet, date and
            // senderGuid.
            CreateMap<FacebookMessage, CaMessage>()
                            .ForMember(dest => dest.Identifier, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.externalID) ? p.externalID : p.ItemKey))
                            .ForMember(dest => dest.Text, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.body) ? p.body : null))
                            .ForMember(dest => dest.CreateTime, s => s.MapFrom(p => p.dateTime))
                            .ForMember(dest => dest.Files, s => s.MapFrom(p => SetAttachments(p.snippet, p.date, p.senderGuid)))
                            .ForAllOtherMembers(d => d.Ignore());

            // A call carries only an Identifier, using the same externalID-then-ItemKey fallback
            // as the message map.
            CreateMap<FacebookMessage, CaCall>()
                            .ForMember(dest => dest.Identifier, s => s.MapFrom(p => !string.IsNullOrWhiteSpace(p.externalID) ? p.externalID : p.ItemKey))
                            .ForAllOtherMembers(d => d.Ignore());

            // An added file's TempPath goes through ProfileMedia to fill SavedAs, and Type is
            // fixed to Image.
            CreateMap<AddFileResult, CaFileInfo>()
                .ForMember(dest => dest.SavedAs, s => s.MapFrom(p => ProfileMedia(p.TempPath)))
                .ForMember(dest => dest.Type, s => s.MapFrom(p => FileTypes.Image))
                .ForAllOtherMembers(d => d.Ignore());

            // The Address member feeds two targets: GetAddress builds the LocationDescription text
            // from it, and the map for its type builds the Address object. LocationType is fixed
            // to Unknown. Point is converted through the coordinate map for its type, and Radius
            // becomes AccuracyRadius.
            CreateMap<GeoDataDto, CaLocation>()
                .ForMember(dest => dest.LocationDescription, s => s.MapFrom(p => GetAddress(p.Address)))
                .ForMember(dest => dest.LocationType, s => s.MapFrom(p => LocationType.Unknown))
                .ForMember(dest => dest.Coordinate, s => s.MapFrom(p => p.Point))
                .ForMember(dest => dest.AccuracyRadius, s => s.MapFrom(p => p.Radius))
                .ForMember(dest => dest.Address, s => s.MapFrom(p => p.Address))
                .ForAllOtherMembers(d => d.Ignore());

            // Only Altitude is configured here. With no ForAllOtherMembers call, the remaining
            // CaCoordinate members are filled by AutoMapper's convention of matching members by
            // name.
            CreateMap<GeoPoint, CaCoordinate>()
                .ForMember(dest => dest.Altitude, s => s.MapFrom(p => p.altitude));
        }
    }
}
