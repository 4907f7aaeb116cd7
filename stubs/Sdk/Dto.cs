// Stand-in for the host SDK's data transfer objects (EvraTro.SDK.DTO): the elements a data source
// hands to the host, and the values passed between them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Windows;
using EvraTro.SDK.Enums;
using EvraTro.SDK.Interfaces;

namespace EvraTro.SDK.DTO
{
    public abstract class ElementDto : IElement
    {
        public string Id { get; set; }
        public string AccountName { get; set; }
        public string OriginalId { get; set; }
        public string ArtifactId { get; set; }
        public string SourceId { get; set; }
        public CategoryType Category { get; set; }
        public ElementContentType ContentType { get; set; }
    }

    /// <summary>A message, post, comment, event or activity.</summary>
    public class EventDto : ElementDto
    {
        public string ThreadId { get; set; }
        public string Subject { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public string ContainerTitle { get; set; }
        public string ContainerName { get; set; }
        public DateTimeOffset? CreateTime { get; set; }
        public DateTimeOffset? Secondary { get; set; }
        public StatusType Status { get; set; }
        public EventType EventType { get; set; }
        public ParentDto Parent { get; set; }
        public List<ContentElement> ExtraData { get; set; } = new List<ContentElement>();
        public IList<ParticipantDto> Participants { get; set; } = new List<ParticipantDto>();
        public IList<ParticipantDto> Likes { get; set; } = new List<ParticipantDto>();
        public List<FileDto> Files { get; set; } = new List<FileDto>();
        public List<GeoDataDto> GeoLocations { get; set; }
    }

    public class FileDto : ElementDto
    {
        public string Name { get; set; }
        public string Extension { get; set; }
        public string Path { get; set; }
        public string Description { get; set; }
        public string ContainerTitle { get; set; }
        public string ContainerName { get; set; }
        public long Size { get; set; }
        public Size Dimentions { get; set; }
        public DateTimeOffset? CreateTime { get; set; }
        public DateTimeOffset? PostTime { get; set; }
        public DateTimeOffset? ModifiedTime { get; set; }
        public ErrorType? ContentError { get; set; }
        public AddFileResult AddFileResult { get; set; }
        public ParentDto Parent { get; set; }
        public IList<ParticipantDto> Participants { get; set; } = new List<ParticipantDto>();
        public IList<ParticipantDto> Likes { get; set; } = new List<ParticipantDto>();
        public List<GeoDataDto> GeoLocations { get; set; }
    }

    public class ContactDto : ElementDto
    {
        public string DisplayName { get; set; }
        public string Description { get; set; }
        public List<KeyValuePair<string, string>> Emails { get; set; }
        public Dictionary<string, object> ExtraData { get; set; }
        public AddFileResult AddFileResult { get; set; }
    }

    public class UserProfileDto : ElementDto
    {
        public string Tag { get; set; }
        public Dictionary<string, string> Data { get; set; }
        public Dictionary<string, IList> DataWithList { get; set; }
    }

    /// <summary>The record of the extraction's source itself.</summary>
    public class SourceDto : ElementDto
    {
    }

    public class ParentDto
    {
        public string ParentId { get; set; }
        public string ParentOriginalId { get; set; }
        public bool IsInReplyTo { get; set; }
    }

    public class ParticipantDto
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public RoleType Role { get; set; }
        public ReplyStatusType Status { get; set; }
        public string ImageFile { get; set; }
        public bool IsExtractedPerson { get; set; }
    }

    public class ContentElement
    {
        public string Id { get; set; }
        public string Label { get; set; }
        public string Text { get; set; }
        public ContentType ContentType { get; set; }
        public Type Format { get; set; }
    }

    /// <summary>Where the host saved a file that a data source handed it.</summary>
    public class AddFileResult
    {
        public string LocalPath { get; set; }
        public string FileName { get; set; }
        public string Extention { get; set; }
        public long FileSize { get; set; }
    }

    public class GeoDataDto
    {
        public string Address { get; set; }
        public GeoPoint GeoPoint { get; set; }
        public LocationType LocationType { get; set; }
    }

    public class GeoPoint
    {
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }

        public override string ToString() => Latitude == null || Longitude == null ? string.Empty : $"{Latitude},{Longitude}";
    }

    public class MemberDto
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class Filter
    {
        public DateTimeOffset? FromDateTime { get; set; }
        public DateTimeOffset? ToDateTime { get; set; }
    }

    public class AuthResultDto
    {
    }

    public class RequestParameter
    {
        public RequestParameter(string name, string value, ParameterType type)
        {
            Name = name;
            Value = value;
            Type = type;
        }

        public string Name { get; }
        public string Value { get; }
        public ParameterType Type { get; }
    }

    /// <summary>A reply to ISdkAuthenticatorProcessor.SendRequest: text, or bytes for a file.</summary>
    public class ResponseDto
    {
        public HttpStatusCode StatusCode { get; set; }
        public object Content { get; set; }
    }

    public class SdkException : Exception
    {
        public SdkException(ErrorType errorType, SeverityType severity, string message, Exception innerException = null)
            : base(message, innerException)
        {
            ErrorType = errorType;
            Severity = severity;
        }

        public ErrorType ErrorType { get; }
        public SeverityType Severity { get; }
    }
}
