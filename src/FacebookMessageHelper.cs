using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace EvraTro.DataSource.FacebookDS
{
    /// <summary>
    /// Reads the ids that Messenger pages carry in element ids, links and data-store text.
    /// </summary>
    public static class FacebookMessageHelper
    {
        private const string UserPrefix = "row_header_id_user:";
        private const string ThreadPrefix = "row_header_id_thread:";

        /// <summary>
        /// Item1 is the other user's id of a "row_header_id_user:" id and Item2 the thread id of a
        /// "row_header_id_thread:" id; both are null for any other text.
        /// </summary>
        public static Tuple<string, string> ParseFackbookId(string id)
        {
            if (id != null && id.StartsWith(UserPrefix))
            {
                return Tuple.Create(id.Substring(UserPrefix.Length), (string)null);
            }

            if (id != null && id.StartsWith(ThreadPrefix))
            {
                return Tuple.Create((string)null, id.Substring(ThreadPrefix.Length));
            }

            return Tuple.Create((string)null, (string)null);
        }

        /// <summary>
        /// The query of a link without its fragment: "/messages/read/?tid=1&amp;refid=11#fua" gives
        /// "tid=1&amp;refid=11". Null when the link has no "?".
        /// </summary>
        public static string ParseMessageUrlParameters(string href)
        {
            var start = href?.IndexOf('?') ?? -1;
            return start < 0 ? null : href.Substring(start + 1).Split('#')[0];
        }

        /// <summary>
        /// The URL-decoded "tid" value of a query, or null when it has none.
        /// </summary>
        public static string ExtractThreadId(string parameters)
        {
            var tid = parameters?.Split('&').FirstOrDefault(pair => pair.StartsWith("tid="));
            return tid == null ? null : WebUtility.UrlDecode(tid.Substring("tid=".Length));
        }

        /// <summary>
        /// The "mid." id inside an element id or data-store text, up to the first quote, "&amp;",
        /// ",", "}" or white space. Null when there is none.
        /// </summary>
        public static string ExtractMessageId(string id)
        {
            var match = Regex.Match(id ?? string.Empty, @"mid\.[^""'&,}\s]*");
            return match.Success ? match.Value : null;
        }
    }
}
