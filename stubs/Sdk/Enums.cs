// Stand-in for the host SDK's enums (EvraTro.SDK.Enums): the values this data source uses, plus
// the file kinds that ExtensionHelper tells apart.
namespace EvraTro.SDK.Enums
{
    public enum CategoryType { Undefined, Contact, ContactsGroup, Photos, Videos, Audio, UserProfiles, Activities, Calls, Message }

    public enum ElementContentType
    {
        Undefined, Message, MessageWithAttachmentIncoming, MessageWithAttachmentOutgoing, PhoneBookContact, Event, Post,
        Comment, Video, EmbeddedFile, ImageFile, VideoFile, AudioFile, UserProfile, Activity, Search, Devices
    }

    public enum FileTypes { None, Image, Video, Audio, Other }

    public enum ContentType { Text, Person, Location }

    public enum RoleType { Undefined, Author, To, Attendee }

    public enum ReplyStatusType { Noreply, Attending, Declined, Maybe, Shared }

    public enum EventType { None, NotificationRead }

    public enum StatusType { None }

    public enum LocationType { Unknown, Iso6709 }

    public enum ErrorType { ExtractionFailed, ErrorProcessingData, InformationNotFound }

    public enum SeverityType { Warning, Error }

    public enum ExtractionStatusType { NotStarted, Extracting }

    public enum MethodType { Get, Post }

    public enum ParameterType { QueryString, FormValue }
}
