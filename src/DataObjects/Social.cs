using System;
using System.Collections.Generic;
using System.Linq;
using EvraTro.DataSource.SdkCommon.Domain;
using EvraTro.SDK.DTO;

namespace EvraTro.DataSource.FacebookDS.DataObjects
{
    /// <summary>An object that people comment on and like; both lists start empty.</summary>
    public class CommentableObject : TranslatedObject
    {
        public List<Comment> Comments { get; set; } = new List<Comment>();
        public List<TranslatedMember> Likes { get; set; } = new List<TranslatedMember>();
    }

    /// <summary>From and Attachment start null; Tagged may be null.</summary>
    public class Comment : CommentableObject
    {
        public string Message { get; set; }
        public DateTimeOffset? CreatedTime { get; set; }
        public TranslatedMember From { get; set; }
        public List<TranslatedMember> Tagged { get; set; }
        public FbAttachment Attachment { get; set; }
    }

    public class Place : TranslatedObject
    {
        public string Name { get; set; }
        public string Street { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public GeoPoint GeoPoint { get; set; }

        /// <summary>The name and address parts that are known, comma separated.</summary>
        public override string ToString() =>
            string.Join(", ", new[] { Name, Street, City, Country }.Where(part => !string.IsNullOrEmpty(part)));
    }

    /// <summary>An entry of the account's activity log; UrlList holds the links in its text.</summary>
    public class Activity
    {
        public string Identifier { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTimeOffset? Date { get; set; }
        public IList<string> UrlList { get; set; }
    }

    /// <summary>The application a post was made with.</summary>
    public class Application : TranslatedObject
    {
    }
}
