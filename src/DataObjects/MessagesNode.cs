/*
 * Shapes for message nodes in JSON read with Newtonsoft.Json, with JsonProperty mapping each
 * snake_case key to a property. A MessagesNode carries the sender, the text and a snippet, and may
 * carry an extensible attachment such as a link or location, a sticker, or blob attachments such
 * as files and images. Any key missing from the JSON leaves its property at the default, which is
 * null for objects and strings and zero for numbers. The classes only hold data, and callers must
 * decide which of the optional parts a given node has.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace EvraTro.DataSource.FacebookDS.DataObjects
{
    public class MessagesNode
    {
        /// <summary>
        /// The "__typename" value is kept as a raw string; nothing here limits what it may contain.
        /// </summary>
        [JsonProperty("__typename")]
        public string Type { get; set; }
        [JsonProperty("message_id")]
        public string MessageId { get; set; }
        [JsonProperty("message_sender")]
        public MessageSender MessageSender { get; set; }
        /// <summary>
        /// A missing "ttl" key leaves zero, which cannot be told apart from an explicit zero.
        /// </summary>
        [JsonProperty("ttl")]
        public long Ttl { get; set; }
        /// <summary>
        /// Kept as a string, so callers must parse it themselves before using it as a time.
        /// </summary>
        [JsonProperty("timestamp_precise")]
        public string TimestampPrecise { get; set; }
        [JsonProperty("message")]
        public Message Message { get; set; }
        [JsonProperty("snippet")]
        public string Snippet { get; set; }
        [JsonProperty("extensible_attachment")]
        public ExtensibleAttachment ExtensibleAttachment { get; set; }
        [JsonProperty("sticker")]
        public Sticker Sticker { get; set; }
        /// <summary>
        /// Stays null, not empty, when the key is absent, so callers must check for null before
        /// looping over it.
        /// </summary>
        [JsonProperty("blob_attachments")]
        public List<BlobAttachment> BlobAttachments { get; set; }
    }

    public class ExtensibleAttachment
    {
        [JsonProperty("legacy_attachment_id")]
        public string LegacyAttachmentId { get; set; }
        [JsonProperty("story_attachment")]
        public StoryAttachment StoryAttachment { get; set; }
    }

    public class StoryAttachment
    {
        [JsonProperty("description")]
        public Description Description { get; set; }

        /// <summary>
        /// Reuses the Description type because both JSON objects carry only a "text" field.
        /// </summary>
        [JsonProperty("title_with_entities")]
        public Description TitleWithEntities { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("target")]
        public Target Target { get; set; }

        /// <summary>
        /// Typed as object, so Json.NET fills it with raw JSON tokens that callers must inspect
        /// themselves.
        /// </summary>
        [JsonProperty("subattachments")]
        public List<object> Subattachments { get; set; }
    }

    public class Target
    {
        [JsonProperty("__typename")]
        public string Typename { get; set; }

        [JsonProperty("coordinate")]
        public Coordinate Coordinate { get; set; }

        [JsonProperty("location_title")]
        public string LocationTitle { get; set; }
    }

    /// <summary>
    /// A missing coordinate field reads as 0.0, the same as a real zero latitude or longitude.
    /// </summary>
    public class Coordinate
    {
        [JsonProperty("latitude")]
        public double Latitude { get; set; }

        [JsonProperty("longitude")]
        public double Longitude { get; set; }
    }

    public class Description
    {
        [JsonProperty("text")]
        public string Text { get; set; }
    }

    public class Sticker
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }
    }

    public class Message
    {
        [JsonProperty("text")]
        public string Text { get; set; }
    }

    public class MessageSender
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
    }

    /// <summary>
    /// Which fields are filled depends on the kind named in Typename, and any of them may be null.
    /// </summary>
    public class BlobAttachment
    {
        [JsonProperty("__typename")]
        public string Typename { get; set; }

        [JsonProperty("filename")]
        public string Filename { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("content_type")]
        public string ContentType { get; set; }

        [JsonProperty("message_file_fbid")]
        public string MessageFileFbid { get; set; }

        [JsonProperty("playable_url")]
        public string PlayableUrl { get; set; }

        [JsonProperty("preview")]
        public Preview Preview { get; set; }

        [JsonProperty("animated_image")]
        public AnimatedImage AnimatedImage { get; set; }

        /// <summary>
        /// The same Preview type serves both "preview" and "large_preview", since each holds only a
        /// "uri".
        /// </summary>
        [JsonProperty("large_preview")]
        public Preview LargePreview { get; set; }

        [JsonProperty("legacy_attachment_id")]
        public string LegacyAttachmentId { get; set; }

        [JsonProperty("original_extension")]
        public string OriginalExtension { get; set; }
    }

    public class Preview
    {
        [JsonProperty("uri")]
        public string Uri { get; set; }
    }

    /// <summary>
    /// Same shape as Preview but kept as a separate type for the "animated_image" key.
    /// </summary>
    public class AnimatedImage
    {
        [JsonProperty("uri")]
        public string Uri { get; set; }
    }
}
