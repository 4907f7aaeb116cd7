// Stand-in for the CloudAnalyzer model library (CloudAnalyzer.Models): the models that the host's
// analyzer receives, with the members that this data source's mapper profile fills.
using System;
using System.Collections.Generic;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;

namespace CloudAnalyzer.Models
{
    public interface ICloudAnalyzerModel
    {
        string Identifier { get; }
    }

    public abstract class CaModel : ICloudAnalyzerModel
    {
        public string Identifier { get; set; }
    }

    public enum CaRelation { None, Friend }

    public enum CallType { None, Incoming, Outgoing, Missed, Rejected }

    public enum MediaType { Other, Call, Video }

    public class CaContact : CaModel
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Description { get; set; }
        public string Gender { get; set; }
        public string Emails { get; set; }
        public CaRelation Relation { get; set; }
        public IEnumerable<CaAddress> Addresses { get; set; }
        public IEnumerable<CaFileInfo> ProfilePictures { get; set; }
        public Models.CaActivityType ActivityType { get; set; }
    }

    public class CaAddress
    {
        public string Title { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string AddressType { get; set; }
    }

    public class CaCoordinate
    {
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
        public string Description { get; set; }
    }

    public class CaLocation : CaModel
    {
        public string LocationDescription { get; set; }
        public CaCoordinate Coordinate { get; set; }
    }

    public class CaFileInfo : CaModel
    {
        public string Url { get; set; }
        public FileTypes FileType { get; set; }
        public AddFileResult File { get; set; }
        public bool Steganography { get; set; }
    }

    public class CaParticipant : CaModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public bool IsOwner { get; set; }
    }

    public class CaConversation : CaModel
    {
        public IEnumerable<CaParticipant> Participants { get; set; }
        public IEnumerable<CaMessage> Messages { get; set; }
        public IEnumerable<CaCall> Calls { get; set; }
    }

    public class CaMessage : CaModel
    {
        public string Text { get; set; }
        public DateTimeOffset? CreateTime { get; set; }
        public CaParticipant Author { get; set; }
        public IEnumerable<CaFileInfo> Files { get; set; }
        public IEnumerable<CloudAnalyzerLinkedModel> LinkedModels { get; set; }
    }

    public class CaCall : CaModel
    {
        public CaParticipant Sender { get; set; }
        public string UserId { get; set; }
        public CallType Type { get; set; }
        public MediaType MediaType { get; set; }
        public DateTimeOffset? CallStart { get; set; }
        public DateTimeOffset? CallEnd { get; set; }
        public TimeSpan? Duration { get; set; }
    }

    public class CloudAnalyzerLinkedModel
    {
        public ICloudAnalyzerModel Model { get; set; }
    }
}

namespace CloudAnalyzer.Models.Models
{
    public enum CaActivityType { None, Post }

    public enum CaReactionType { Like }

    public class CaSocialFile : CaModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string ContentUrl { get; set; }
        public DateTimeOffset? Created { get; set; }
        public DateTimeOffset? Modified { get; set; }
        public CaCoordinate Location { get; set; }
        public FileTypes FileType { get; set; }
        public AddFileResult File { get; set; }

        /// <summary>The file as the host saved it, null until one is.</summary>
        public AddFileResult SavedAs => File;

        public IEnumerable<CaPost> Posts { get; set; }
        public IEnumerable<CaSocialReaction> Reactions { get; set; }
        public CaParticipant Publisher { get; set; }
    }

    public class CaSocialReaction : CaModel
    {
        public CaReactionType ReactionType { get; set; }
        public CaParticipant Liker { get; set; }
        public string Content { get; set; }
    }

    public class CaPost : CaModel
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public DateTimeOffset? Date { get; set; }
        public CaParticipant Author { get; set; }
        public IEnumerable<CaParticipant> TaggedUsers { get; set; }
        public IEnumerable<CaSocialReaction> SocialReactions { get; set; }
        public IEnumerable<CaFileInfo> Files { get; set; }
        public CaActivityType SocialActivityType { get; set; }
        public CaActivityType ActivityType { get; set; }
    }

    public class CaActivity : CaModel
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTimeOffset? Date { get; set; }
        public CaActivityType ActivityType { get; set; }
    }

    public class CaSearchHistory : CaModel
    {
        public string Description { get; set; }
        public DateTimeOffset? Date { get; set; }
        public CaActivityType ActivityType { get; set; }
    }
}
