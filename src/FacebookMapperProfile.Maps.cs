/*
 * Registers the AutoMapper maps that turn Facebook data objects (photos, videos, activities,
 * friends, comments, threads, messages, attachments and geo data) into the analyzer's Ca model
 * types. The maps nest: a photo or video map hands its Place, Comments and Likes to the smaller
 * maps for coordinates, posts and reactions, and a conversation map hands its messages to the
 * message and attachment maps. A thread is filled by resolvers, and SetMappingOrder makes the
 * participants come before messages and calls. Members marked Ignore are left at their defaults.
 */
using System.Collections.Generic;
using AutoMapper;
using CloudAnalyzer.Models;
using CloudAnalyzer.Models.Models;
using EvraTro.DataSource.FacebookDS.DataObjects;
using EvraTro.DataSources.Mapper.Infrastructure;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;
using System.IO;
using EvraTro.DataSource.FacebookDS.Properties;

namespace EvraTro.DataSource.FacebookDS
{
    public partial class FacebookMapperProfile : Profile
    {
        /// <summary>
        /// All maps are registered when the profile is constructed. AutoMapper resolves nested maps
        /// when mapping runs, so the order of the CreateMap calls below does not matter. The Ignore
        /// calls state on purpose that a destination member is left unset, so configuration
        /// validation does not report it as unmapped.
        /// </summary>
        public FacebookMapperProfile()
        {
            // The (src, dest) overload of MapFrom takes a delegate rather than an expression tree,
            // which is what allows the null-propagating ?. here. A Place without a GeoPoint yields
            // null for both latitude and longitude instead of throwing.
            this.CreateMap<Place, CaCoordinate>()
                .ForMember(d => d.Latitude, opt => opt.MapFrom((src, dest) => src.GeoPoint?.Latitude))
                .ForMember(d => d.Longitude, opt => opt.MapFrom((src, dest) => src.GeoPoint?.Longitude))
                .ForMember(d => d.Description, opt => opt.Ignore());

            // Every member in a likes list becomes a reaction of type Like. Liker receives the
            // whole member, so it is converted through whatever map exists from TranslatedMember
            // to the Liker's type.
            this.CreateMap<TranslatedMember, CaSocialReaction>()
                .ForMember(d => d.ReactionType, opt => opt.MapFrom(src => CaReactionType.Like))
                .ForMember(d => d.Liker, opt => opt.MapFrom(src => src))
                .ForMember(d => d.Content, opt => opt.Ignore());

            // Only Id, Name and IsOwner are carried over. A TranslatedMember offers no email here.
            this.CreateMap<TranslatedMember, CaParticipant>()
                .ForMember(d => d.Id, opt => opt.MapFrom(src => src.Id))
                .ForMember(d => d.Name, opt => opt.MapFrom(src => src.Name))
                .ForMember(d => d.IsOwner, opt => opt.MapFrom(src => src.IsOwner))
                .ForMember(d => d.Email, opt => opt.Ignore());

            // When Caption is null, Name falls back to a resource prefix plus the id; for Id "123"
            // it becomes Resources.UploadedImageId followed by " 123". ContentUrl prefers the big
            // image source and uses the small one only when the big one is null. Comments and
            // Likes go through the Comment and TranslatedMember maps.
            this.CreateMap<Photo, CaSocialFile>()
                .ForMember(e => e.Identifier, cfg => cfg.MapFrom(p => p.Id))
                .ForMember(e => e.Created, cfg => cfg.MapFrom(p => p.Created))
                .ForMember(e => e.Modified, cfg => cfg.MapFrom(p => p.Modified))
                .ForMember(e => e.Name, cfg => cfg.MapFrom((p, d) => p.Caption ?? Resources.UploadedImageId + " " + p.Id))
                .ForMember(e => e.Location, cfg => cfg.MapFrom(p => p.Place))
                .ForMember(e => e.FileType, cfg => cfg.MapFrom(p => FileTypes.Image))
                .ForMember(e => e.File, cfg => cfg.MapFrom(p => p.File))
                .ForMember(e => e.ContentUrl, cfg => cfg.MapFrom(p => p.ImageSourceBig ?? p.ImageSourceSmall))
                .ForMember(e => e.Posts, cfg => cfg.MapFrom(p => p.Comments))
                .ForMember(e => e.Reactions, cfg => cfg.MapFrom(p => p.Likes))
                .ForMember(e => e.Publisher, cfg => cfg.MapFrom(p => p.Owner))
                .AfterMap((src, dest) =>
                {
                    // SavedAs is set by the File mapping above; when no media was saved it is null
                    // and GetFileName(null) returns null. The name built from the caption or id is
                    // kept either way.
                    var fileName = Path.GetFileName(dest.SavedAs?.LocalPath);
                    // For a LocalPath of "/data/media/123.jpg", fileName is "123.jpg".
                    if (fileName != null)
                    {
                        // Once a saved file exists its real file name is set beside the display
                        // name.
                        dest.SavedAs.FileName = fileName;
                    }
                })
                .ForMember(e => e.Description, opt => opt.Ignore());

            // This differs from the photo map in its time fields (CreatedTime and UpdatedTime), in
            // its Title fallback with the video resource prefix, and in ContentUrl, which takes
            // Url with no second choice.
            this.CreateMap<Video, CaSocialFile>()
                .ForMember(e => e.Identifier, cfg => cfg.MapFrom(p => p.Id))
                .ForMember(e => e.Created, cfg => cfg.MapFrom(p => p.CreatedTime))
                .ForMember(e => e.Modified, cfg => cfg.MapFrom(p => p.UpdatedTime))
                .ForMember(e => e.Name, cfg => cfg.MapFrom((p, d) => p.Title ?? Resources.UploadedVideoId + " " + p.Id))
                .ForMember(e => e.Location, cfg => cfg.MapFrom(p => p.Place))
                .ForMember(e => e.FileType, cfg => cfg.MapFrom(p => FileTypes.Video))
                .ForMember(e => e.File, cfg => cfg.MapFrom(p => p.File))
                .ForMember(e => e.ContentUrl, cfg => cfg.MapFrom(p => p.Url))
                .ForMember(e => e.Posts, cfg => cfg.MapFrom(p => p.Comments))
                .ForMember(e => e.Reactions, cfg => cfg.MapFrom(p => p.Likes))
                .ForMember(e => e.Publisher, cfg => cfg.MapFrom(p => p.Owner))
                .AfterMap((src, dest) =>
                {
                    // Same rule as for photos: the title or id name stays in place, and a saved
                    // file also gets its file name.
                    var fileName = Path.GetFileName(dest.SavedAs?.LocalPath);

                    if (fileName != null)
                    {
                        dest.SavedAs.FileName = fileName;
                    }
                })

                .ForMember(e => e.Description, opt => opt.Ignore());

            // One Activity can be mapped three ways: here, as a CaPost and as a CaSearchHistory.
            // The caller picks the destination type. ActivityType is ignored in all three, so it
            // keeps its default.
            this.CreateMap<Activity, CaActivity>()
                .ForMember(e => e.Identifier, cfg => cfg.MapFrom(a => a.Identifier))
                .ForMember(e => e.Title, cfg => cfg.MapFrom(a => a.Title))
                .ForMember(e => e.Description, cfg => cfg.MapFrom(a => a.Description))
                .ForMember(e => e.Date, cfg => cfg.MapFrom(a => a.Date))
                .ForMember(e => e.ActivityType, opt => opt.Ignore());

            // As a post, an activity keeps its title but not its description, and it is tagged
            // with CaActivityType.Post through SocialActivityType.
            this.CreateMap<Activity, CaPost>()
                .ForMember(e => e.Identifier, cfg => cfg.MapFrom(a => a.Identifier))
                .ForMember(e => e.Title, cfg => cfg.MapFrom(a => a.Title))
                .ForMember(e => e.Date, cfg => cfg.MapFrom(a => a.Date))
                .ForMember(e => e.SocialActivityType, cfg => cfg.MapFrom(a => CaActivityType.Post))
                .ForMember(e => e.ActivityType, opt => opt.Ignore());

            // As search history, an activity keeps its description but not its title.
            this.CreateMap<Activity, CaSearchHistory>()
                .ForMember(e => e.Identifier, cfg => cfg.MapFrom(a => a.Identifier))
                .ForMember(e => e.Description, cfg => cfg.MapFrom(a => a.Description))
                .ForMember(e => e.Date, cfg => cfg.MapFrom(a => a.Date))
                .ForMember(e => e.ActivityType, opt => opt.Ignore());

            // FirstName joins first and middle names with a space. string.Format turns a null
            // middle name into an empty string, so "Ann" with no middle name gives "Ann " with a
            // trailing space. Addresses and ProfilePictures are handed the whole friend through
            // IntermediateMappingResolver. Its type arguments name the FacebookFriend to CaAddress
            // and FacebookFriend to CaFileInfo maps below.
            this.CreateMap<FacebookFriend, CaContact>()

                .ForMember(e => e.Identifier, cfg => cfg.MapFrom(c => c.Id))
                .ForMember(e => e.FirstName, cfg => cfg.MapFrom(c => string.Format("{0} {1}", c.FriendFirstName, c.FriendMiddleName)))
                .ForMember(e => e.LastName, cfg => cfg.MapFrom(c => c.FriendLastName))
                .ForMember(e => e.Description, cfg => cfg.MapFrom(c => c.FriendDescription))
                .ForMember(e => e.Gender, cfg => cfg.MapFrom(c => c.FriendGender))
                .ForMember(e => e.Emails, cfg => cfg.MapFrom(c => c.FriendEmail))
                .ForMember(e => e.Addresses, cfg => cfg.MapFrom<IntermediateMappingResolver<FacebookFriend, CaContact, FacebookFriend, CaAddress, IEnumerable<CaAddress>>, FacebookFriend>(src => src))
                .ForMember(e => e.Relation, cfg => cfg.MapFrom(c => CaRelation.Friend))
                .ForMember(e => e.ProfilePictures, cfg => cfg.MapFrom<IntermediateMappingResolver<FacebookFriend, CaContact, FacebookFriend, CaFileInfo, IEnumerable<CaFileInfo>>, FacebookFriend>(src => src))
                .ForMember(e => e.ActivityType, opt => opt.Ignore());

            // Each part of the address is null when FriendLocation is null. The location's Name
            // becomes the address Title.
            this.CreateMap<FacebookFriend, CaAddress>()
                .ForMember(e => e.City, cfg => cfg.MapFrom((src, dest) => src.FriendLocation?.City))
                .ForMember(e => e.Country, cfg => cfg.MapFrom((src, dest) => src.FriendLocation?.Country))
                .ForMember(e => e.Street, cfg => cfg.MapFrom((src, dest) => src.FriendLocation?.Street))
                .ForMember(e => e.Title, cfg => cfg.MapFrom((src, dest) => src.FriendLocation?.Name))
                .ForMember(e => e.AddressType, opt => opt.Ignore());

            // A friend's picture is always typed as an image, and its File comes from ImageFile.
            this.CreateMap<FacebookFriend, CaFileInfo>()
                .ForMember(e => e.FileType, cfg => cfg.MapFrom(src => FileTypes.Image))
                .ForMember(e => e.File, cfg => cfg.MapFrom(c => c.ImageFile))
                .ForMember(e => e.Steganography, opt => opt.Ignore());

            // Comments of photos and videos become their posts; a comment's one attachment is its
            // file.
            this.CreateMap<Comment, CaPost>()
                .ForMember(e => e.Identifier, cfg => cfg.MapFrom(c => c.Id))
                .ForMember(e => e.Text, cfg => cfg.MapFrom(c => c.Message))
                .ForMember(e => e.Date, cfg => cfg.MapFrom(c => c.CreatedTime))
                .ForMember(e => e.Author, cfg => cfg.MapFrom(c => c.From))
                .ForMember(e => e.TaggedUsers, cfg => cfg.MapFrom(c => c.Tagged))
                .ForMember(e => e.SocialReactions, cfg => cfg.MapFrom(c => c.Likes))
                .ForMember(e => e.Files, cfg => cfg.MapFrom(c => c.Attachment == null ? new FbAttachment[0] : new[] { c.Attachment }));

            // The participants are mapped first: the message and call resolvers look their authors
            // and senders up among them.
            this.CreateMap<FacebookThread, CaConversation>()
                .ForMember(e => e.Identifier, cfg => cfg.MapFrom(t => t.Id))
                .ForMember(e => e.Participants, cfg => { cfg.SetMappingOrder(0); cfg.MapFrom<CustomParticipantsResolver>(); })
                .ForMember(e => e.Messages, cfg => { cfg.SetMappingOrder(1); cfg.MapFrom<MessageToCaMessageResolver>(); })
                .ForMember(e => e.Calls, cfg => { cfg.SetMappingOrder(1); cfg.MapFrom<CallToCaCallResolver>(); });

            // Text is produced by the MapTextMessage resolver rather than copied from a field.
            // Each entry of Attachments is converted by the FbAttachment to CaFileInfo map.
            this.CreateMap<FacebookMessage, CaMessage>()
                .ForMember(e => e.Identifier, cfg => cfg.MapFrom(m => m.Id))
                .ForMember(e => e.Text, cfg => cfg.MapFrom<MapTextMessage>())
                .ForMember(e => e.CreateTime, cfg => cfg.MapFrom(m => m.Date))
                .ForMember(e => e.Files, cfg => cfg.MapFrom(m => m.Attachments));

            // A call takes its id from its notice; the call resolver sets the rest.
            this.CreateMap<FacebookMessage, CaCall>()
                .ForMember(e => e.Identifier, cfg => cfg.MapFrom(m => m.Id));

            // The attachment's file type is decided by ItemTypeToCaFileTypeResolver. File takes
            // the result stored in AddFileResult.
            this.CreateMap<FbAttachment, CaFileInfo>()
                .ForMember(e => e.Identifier, cfg => cfg.MapFrom(a => a.Id))
                .ForMember(e => e.FileType, cfg => cfg.MapFrom<ItemTypeToCaFileTypeResolver>())
                .ForMember(e => e.File, cfg => cfg.MapFrom(a => a.AddFileResult));

            // Address becomes the description. GeoPoint goes through the GeoPoint to CaCoordinate
            // map registered below.
            this.CreateMap<GeoDataDto, CaLocation>()
                .ForMember(e => e.LocationDescription, cfg => cfg.MapFrom(g => g.Address))
                .ForMember(e => e.Coordinate, cfg => cfg.MapFrom(g => g.GeoPoint));

            // No members are configured here, so every CaCoordinate member is filled by
            // AutoMapper's matching of members with the same name.
            this.CreateMap<GeoPoint, CaCoordinate>();
        }
    }
}
