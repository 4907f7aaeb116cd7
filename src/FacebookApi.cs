using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using EvraTro.DataSource.FacebookDS.DataObjects;
using EvraTro.DataSource.SdkCommon.Domain;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Zalvetor.Logger;

namespace EvraTro.DataSource.FacebookDS
{
    /// <summary>
    /// Items holds what Facebook returned, and is empty when it found nothing.
    /// </summary>
    public class FacebookApiResult<T>
    {
        public List<T> Items { get; } = new List<T>();
    }

    /// <summary>
    /// Reads Graph objects by id through the host's authenticator, which signs every request.
    /// </summary>
    public class FacebookApi
    {
        private const string GraphUrl = "https://graph.facebook.com/";

        private readonly ISdkAuthenticatorProcessor _authenticator;
        private readonly ILogger _logger;

        public FacebookApi(ISdkAuthenticatorProcessor authenticator, ILogger logger)
        {
            _authenticator = authenticator;
            _logger = logger;
        }

        public FacebookApiResult<Post> GetPost(string id) => Get(id, ReadPost);

        public FacebookApiResult<Photo> GetPhoto(string id) => Get(id, ReadPhoto);

        public FacebookApiResult<Video> GetVideo(string id) => Get(id, ReadVideo);

        public FacebookApiResult<FacebookEvent> GetEvent(string id) => Get(id, ReadEvent);

        /// <summary>
        /// Looks an object up by its username, or by its id.
        /// </summary>
        public FacebookApiResult<TranslatedObject> GetItem(string uniqueName) =>
            Get(uniqueName, o => new TranslatedObject { Id = (string)o["id"] });

        private FacebookApiResult<T> Get<T>(string id, Func<JObject, T> read)
        {
            var result = new FacebookApiResult<T>();
            var json = GetGraphObject(id);
            if (json != null)
            {
                result.Items.Add(read(json));
            }

            return result;
        }

        /// <summary>
        /// The JSON reply to a Graph request for path, or null when Facebook answers with an error.
        /// </summary>
        internal JObject GetGraphObject(string path)
        {
            var response = _authenticator.SendRequest(GraphUrl + path, new List<RequestParameter>(), _logger).Result;
            if (response.StatusCode != HttpStatusCode.OK)
            {
                _logger.WriteInfo("Graph request {0} answered {1}", path, response.StatusCode);
                return null;
            }

            using (var reader = new JsonTextReader(new StringReader((string)response.Content)) { DateParseHandling = DateParseHandling.DateTimeOffset })
            {
                return JObject.Load(reader);
            }
        }

        private static Post ReadPost(JObject o)
        {
            var from = ReadMember(o["from"]);
            return new Post
            {
                Id = (string)o["id"],
                Message = (string)o["message"],
                Story = (string)o["story"],
                Name = (string)o["name"],
                Date = (DateTimeOffset?)o["created_time"],
                From = from,
                FromName = from?.Name,
                FromId = NumericId(from)
            };
        }

        private static Photo ReadPhoto(JObject o)
        {
            var from = ReadMember(o["from"]);
            // Graph lists one image a size; the widest is the big source and the narrowest the small.
            var images = (o["images"] ?? new JArray()).OrderByDescending(i => (int?)i["width"] ?? 0).ToList();
            return new Photo
            {
                Id = (string)o["id"],
                Caption = (string)o["name"],
                Created = (DateTimeOffset?)o["created_time"],
                Modified = (DateTimeOffset?)o["updated_time"],
                ImageSourceBig = (string)images.FirstOrDefault()?["source"],
                ImageSourceSmall = (string)images.LastOrDefault()?["source"],
                Width = (int?)images.FirstOrDefault()?["width"],
                Height = (int?)images.FirstOrDefault()?["height"],
                Owner = from,
                OwnerName = from?.Name,
                OwnerId = NumericId(from)
            };
        }

        private static Video ReadVideo(JObject o)
        {
            var from = ReadMember(o["from"]);
            return new Video
            {
                Id = (string)o["id"],
                Title = (string)o["title"],
                Url = (string)o["source"],
                CreatedTime = (DateTimeOffset?)o["created_time"],
                UpdatedTime = (DateTimeOffset?)o["updated_time"],
                Owner = from,
                OwnerName = from?.Name,
                OwnerId = NumericId(from)
            };
        }

        private static FacebookEvent ReadEvent(JObject o) => new FacebookEvent
        {
            Id = (string)o["id"],
            Name = (string)o["name"],
            Description = (string)o["description"],
            StartTime = (DateTimeOffset?)o["start_time"],
            EndTime = (DateTimeOffset?)o["end_time"],
            Place = ReadPlace(o["place"])
        };

        private static TranslatedMember ReadMember(JToken from) =>
            from == null ? null : new TranslatedMember { Id = (string)from["id"], Name = (string)from["name"] };

        private static long NumericId(TranslatedMember member) => long.TryParse(member?.Id, out var id) ? id : 0;

        /// <summary>
        /// A Graph place: its name, and the address and coordinates under "location".
        /// </summary>
        internal static Place ReadPlace(JToken place)
        {
            if (place == null)
            {
                return null;
            }

            var location = place["location"];
            return new Place
            {
                Id = (string)place["id"],
                Name = (string)place["name"],
                Street = (string)location?["street"],
                City = (string)location?["city"],
                Country = (string)location?["country"],
                GeoPoint = location?["latitude"] == null ? null : new GeoPoint { Latitude = (double?)location["latitude"], Longitude = (double?)location["longitude"] }
            };
        }
    }
}
