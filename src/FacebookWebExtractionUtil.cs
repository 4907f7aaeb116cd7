using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using EvraTro.DataSource.FacebookDS.DataObjects;
using EvraTro.DataSource.FacebookDS.Helpers;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;
using EvraTro.SDK.Interfaces;
using Zalvetor.Logger;

namespace EvraTro.DataSource.FacebookDS
{
    /// <summary>
    /// Fetches what an extraction needs from Facebook through the host's authenticator, and shares
    /// the processor's cancellation.
    /// </summary>
    internal class FacebookWebExtractionUtil
    {
        private const string FriendFields = "id,first_name,middle_name,last_name,email,gender,about,location,picture";

        private readonly ILogger _logger;
        private readonly CancellationTokenSource _cts;
        private readonly ISdkAuthenticatorProcessor _authenticator;
        private readonly FacebookApi _api;

        public FacebookWebExtractionUtil(ILogger logger, ISdkServerProcessor serverProcessor, CancellationTokenSource cts,
            CancellationToken token, ISdkAuthenticatorProcessor authenticator, ConcurrentDictionary<string, IElement> entitiesDownloaded,
            List<string> addedElements, Action<FacebookThread> threadAction, string dataSourceId, bool isMessenger)
        {
            _logger = logger;
            _cts = cts;
            _authenticator = authenticator;
            _api = new FacebookApi(authenticator, logger);
        }

        public ExtractionStatusType ExtractionStatus { get; set; }

        /// <summary>
        /// The signed-in member.
        /// </summary>
        public MemberDto User => _authenticator.User;

        /// <summary>
        /// Throws when Facebook does not answer the friends request.
        /// </summary>
        public IEnumerable<FacebookFriend> GetUserFriends(string userId)
        {
            var reply = _api.GetGraphObject(userId + "/friends?fields=" + FriendFields)
                        ?? throw new InvalidOperationException("No friends list for user " + userId);
            return reply["data"].Select(f =>
            {
                var imageUrl = (string)f.SelectToken("picture.data.url") ?? string.Empty;
                return new FacebookFriend
                {
                    Id = (string)f["id"],
                    FriendFirstName = (string)f["first_name"] ?? string.Empty,
                    FriendMiddleName = (string)f["middle_name"] ?? string.Empty,
                    FriendLastName = (string)f["last_name"] ?? string.Empty,
                    FriendEmail = (string)f["email"] ?? string.Empty,
                    FriendGender = (string)f["gender"] ?? string.Empty,
                    FriendDescription = (string)f["about"] ?? string.Empty,
                    FriendLocation = FacebookApi.ReadPlace(f["location"]),
                    ImageUrl = imageUrl,
                    ImageExt = imageUrl.Length == 0 ? null : Path.GetExtension(imageUrl.Split('?')[0]).GetExt()
                };
            }).ToList();
        }

        /// <summary>
        /// The file's bytes, or null when it is not found or every one of the tries fails.
        /// </summary>
        public Stream GetFile(string uri, int retries)
        {
            for (var attempt = 1; attempt <= retries; attempt++)
            {
                try
                {
                    var response = _authenticator.SendRequest(uri, new List<RequestParameter>(), _logger).Result;
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        return new MemoryStream((byte[])response.Content);
                    }

                    if (response.StatusCode == HttpStatusCode.NotFound)
                    {
                        return null;
                    }

                    _logger.WriteError("GetFile {0}: try {1} answered {2}", uri, attempt, response.StatusCode);
                }
                catch (Exception ex)
                {
                    _logger.WriteError("GetFile {0}: try {1} failed: {2}", uri, attempt, ex);
                }
            }

            return null;
        }

        /// <summary>
        /// The download URL of a photo or video by its id, or null when Facebook does not know it.
        /// </summary>
        public FbAttachment GetFileFromId(string id)
        {
            var json = _api.GetGraphObject(id);
            return json == null ? null : new FbAttachment { Id = id, Url = (string)json["source"] ?? (string)json.SelectToken("images[0].source") };
        }

        public void Stop() => _cts.Cancel();
    }
}
