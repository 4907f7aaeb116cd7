// Stand-in for Facebook's servers (Graph API objects, friends, the news-feed batch query and files),
// which can't be reached here: it loads an account snapshot and computes each reply from the
// request, in-process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvraTro.DataSource.FacebookAuth
{
    /// <summary>
    /// A snapshot is a JSON object: "user" {id, name}; "friends", Graph user objects; "objects",
    /// Graph objects found by "id" or "username"; "feed", stories {id, post_id, sponsored} in feed
    /// order; "files", base64 contents by URL.
    /// </summary>
    public class FacebookStandIn
    {
        private const string GraphUrl = "https://graph.facebook.com/";
        private const int FeedPageSize = 2;

        private readonly JObject _snapshot;

        public FacebookStandIn(JObject snapshot)
        {
            _snapshot = snapshot;
        }

        public static FacebookStandIn Load(string path) => new FacebookStandIn(JObject.Parse(File.ReadAllText(path)));

        public MemberDto Account => new MemberDto { Id = (string)_snapshot["user"]["id"], Name = (string)_snapshot["user"]["name"] };

        public ResponseDto Answer(string url, List<RequestParameter> parameters, MethodType method)
        {
            var file = (string)_snapshot["files"]?[url];
            if (file != null)
            {
                return new ResponseDto { StatusCode = HttpStatusCode.OK, Content = Convert.FromBase64String(file) };
            }

            if (!url.StartsWith(GraphUrl))
            {
                return NotFound();
            }

            var path = new Uri(url).AbsolutePath.Trim('/').Split('/');
            if (method == MethodType.Post && path[0] == "graphqlbatch")
            {
                return Json(FeedPage(FeedCursor(parameters)));
            }

            if (path.Length == 2 && path[1] == "friends" && path[0] == Account.Id)
            {
                return Json(new JObject { ["data"] = _snapshot["friends"] ?? new JArray() });
            }

            var found = path.Length == 1
                ? _snapshot["objects"]?.FirstOrDefault(o => (string)o["id"] == path[0] || (string)o["username"] == path[0])
                : null;
            return found == null ? NotFound() : Json(found);
        }

        /// <summary>
        /// The cursor the feed query asks to page on from: query_params "41" of the form value "queries".
        /// </summary>
        private static string FeedCursor(List<RequestParameter> parameters)
        {
            var body = string.Concat(parameters.Where(p => p.Type == ParameterType.FormValue).Select(p => p.Value));
            var queries = body.Split('&').First(pair => pair.StartsWith("queries="));
            var query = (JProperty)JObject.Parse(WebUtility.UrlDecode(queries.Substring("queries=".Length))).First;
            return (string)query.Value["query_params"]["41"];
        }

        /// <summary>
        /// The stories after the one the cursor names (from the first when it names none), and the
        /// cursor of the next page while more stories follow.
        /// </summary>
        private JObject FeedPage(string cursor)
        {
            var stories = (_snapshot["feed"] ?? new JArray()).ToList();
            var start = stories.FindIndex(s => (string)s["id"] == cursor) + 1;
            var page = stories.Skip(start).Take(FeedPageSize).ToList();
            var edges = new JArray(page.Select(story =>
            {
                var node = new JObject { ["id"] = story["id"] };
                if ((bool?)story["sponsored"] == true)
                {
                    node["is_sponsored"] = true;
                }

                node["top_level_post_id"] = story["post_id"];
                return new JObject { ["node"] = node };
            }));
            var feed = new JObject { ["edges"] = edges };
            if (page.Count > 0 && start + page.Count < stories.Count)
            {
                feed["page_info"] = new JObject { ["end_cursor"] = new JArray(page.Last()["id"]) };
            }

            return new JObject { ["data"] = new JObject { ["viewer"] = new JObject { ["news_feed"] = feed } } };
        }

        private static ResponseDto Json(JToken content) =>
            new ResponseDto { StatusCode = HttpStatusCode.OK, Content = content.ToString(Formatting.None) };

        private static ResponseDto NotFound() => new ResponseDto
        {
            StatusCode = HttpStatusCode.NotFound,
            Content = "{\"error\":{\"message\":\"Unsupported get request.\",\"code\":100}}"
        };
    }
}
