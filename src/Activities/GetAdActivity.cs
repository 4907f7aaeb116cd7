/*
 * Fetches one page of a feed from a Graph batch endpoint and scans the raw text reply for a paging
 * cursor and a sponsored post id. RunActivity calls SendRequest, which posts a fixed form body
 * with the constructor's cursor through the injected authenticator and blocks for the reply. It
 * then hands the reply to Extract, which uses GetUniques and ExtractId. The reply is never parsed
 * as structured data; every result comes from regex and substring searches, so small changes in
 * the reply's layout change what is found. The cursor is fixed per instance, so each next page
 * needs a new instance built with the previous NextCursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Zalvetor.Logger;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;
using EvraTro.SDK.Interfaces;

namespace EvraTro.DataSource.FacebookDS.Activities
{
    /// <summary>
    /// Holds the authenticator, logger and cursor for a single page request. The cursor is
    /// readonly, so one instance always asks for the same page; SendRequest and Extract can also be
    /// called separately, and Extract needs no network.
    /// </summary>
    public class GetAdActivity
    {
        /// <summary>
        /// Static and not readonly, so every instance posts to this one address.
        /// </summary>
        private static string Url = "https://graph.facebook.com/graphqlbatch";
        /// <summary>
        /// Does the actual HTTP exchange; this class only builds the parameters and reads back the
        /// Content of the task's result.
        /// </summary>
        private ISdkAuthenticatorProcessor _authenticator;
        /// <summary>
        /// Reused across calls on the same instance; SendRequest clears it first, so after a call
        /// it holds exactly one form value.
        /// </summary>
        private List<RequestParameter> parameters;
        /// <summary>
        /// URL-encoded into the form-encoded body by SendRequest. An empty string, the default,
        /// sends an empty quoted value.
        /// </summary>
        private readonly string cursor;
        /// <summary>
        /// Not used here directly; it is passed to the authenticator on each request.
        /// </summary>
        private ILogger _logger;

        /// <summary>
        /// Stores its arguments without checking them, so a null authenticator only fails once
        /// SendRequest runs. A null cursor is passed to WebUtility.UrlEncode when the body is
        /// built.
        /// </summary>
        public GetAdActivity(ISdkAuthenticatorProcessor authenticator, ILogger logger, string cursor = "")
        {
            // Kept for SendRequest, which uses it on every call.
            _authenticator = authenticator;
            _logger = logger;
            // Created empty; nothing is added until SendRequest runs.
            parameters = new List<RequestParameter>();
            // An empty cursor, the default, is inserted into the body as it stands; later pages
            // pass a NextCursor from an earlier Extract.
            this.cursor = cursor;
        }

        /// <summary>
        /// Collects capture group 1 of each match, keeping first-seen order and dropping repeats.
        /// For matches whose group 1 values are A, B, A the result is [A, B]. An empty collection
        /// gives an empty list, which Extract treats as "no cursor".
        /// </summary>
        private List<string> GetUniques(MatchCollection matches)
        {
            var list = new List<string>();
            // Walks the matches by index so their order in the reply is kept; Extract relies on
            // index 0 being the earliest cursor.
            for (int i = 0; i < matches.Count; ++i)
            {
                var val = matches[i].Groups[1].Value;
                // List.Contains is a linear, ordinal comparison, so values that differ only in
                // case are both kept.
                if (!list.Contains(val))
                {
                    list.Add(val);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the characters after the first "top_level_post_id":" at or after
        /// indexOfIsSponsored, up to the next double quote. If no closing quote follows, the rest
        /// of the response is returned; if no such key follows, null.
        /// </summary>
        private string ExtractId(string response, int indexOfIsSponsored)
        {
            // The key includes the opening quote of the value, so the substring below starts on
            // the id's first character.
            var idKey = "\"top_level_post_id\":\"";
            // The search starts at the sponsored marker's position, so an id that appears earlier
            // in the reply is skipped.
            var indexOfString = response.IndexOf(idKey, indexOfIsSponsored);
            if (indexOfString < 0)
            {
                return null;
            }
            // Everything after the key is copied and then cut at the first double quote. For a
            // reply containing "top_level_post_id":"123_456","x" the result is 123_456.
            return new string(response.Substring(indexOfString + idKey.Length).TakeWhile(c => c != '"').ToArray());
        }

        /// <summary>
        /// Blocks until the request completes, then extracts. A failed request surfaces here as the
        /// exception thrown by reading the task's Result.
        /// </summary>
        public AdResult RunActivity()
        {
            // Returns the raw reply text; nothing is checked before it is handed to Extract.
            var response = SendRequest();
            return Extract(response);

        }

        /// <summary>
        /// Public so the raw reply can be fetched without extraction. The cursor is the only part
        /// of the body that varies between calls.
        /// </summary>
        public string SendRequest()
        {
            // The body is already URL-encoded. The cursor is URL-encoded as it is inserted inside an
            // encoded pair of quotes, so characters such as + / = & reach the server unchanged.
            var postData =
                @"queries=%7B%22NewsFeedQueryDepth3%22%3A%7B%22query_id%22%3A%22221139748476521%22%2C%22query_params%22%3A%7B%22126%22%3A105%2C%2238%22%3A%22feed%22%2C%2264%22%3A%22ffaa8c4c-9794-489e-908d-1523895dbb1e%22%2C%22111%22%3A%22image%2Fjpeg%22%2C%22127%22%3A%22image%2Fx-auto%22%2C%22152%22%3A%22contain-fit%22%2C%2289%22%3A1080%2C%2288%22%3A2048%2C%2295%22%3A540%2C%2294%22%3A2048%2C%2293%22%3A360%2C%2292%22%3A2048%2C%2290%22%3A559%2C%2291%22%3A1080%2C%2243%22%3A1260%2C%22141%22%3A236%2C%22140%22%3A354%2C%22136%22%3A100%2C%22123%22%3A5%2C%22122%22%3A105%2C%2263%22%3A%223%22%2C%2256%22%3A360%2C%2257%22%3A540%2C%2255%22%3A1080%2C%22131%22%3A525%2C%22133%22%3A105%2C%22134%22%3A473%2C%22129%22%3A494%2C%2259%22%3A1080%2C%2258%22%3A184%2C%2282%22%3A420%2C%2283%22%3A246%2C%2287%22%3A158%2C%2286%22%3A246%2C%2284%22%3A738%2C%2285%22%3A4%2C%22156%22%3A158%2C%22155%22%3A246%2C%22153%22%3A738%2C%22154%22%3A4%2C%22118%22%3A1080%2C%2250%22%3A246%2C%22112%22%3A551%2C%2276%22%3A494%2C%22138%22%3A210%2C%22139%22%3A1080%2C%22137%22%3A63%2C%2265%22%3A158%2C%2279%22%3A1080%2C%2280%22%3A540%2C%22115%22%3A15%2C%22110%22%3A1080%2C%2270%22%3A%22true%22%2C%2271%22%3A%22true%22%2C%2277%22%3A1080%2C%2278%22%3A108%2C%2275%22%3A246%2C%22120%22%3A698%2C%22119%22%3A368%2C%22157%22%3A%22true%22%2C%2237%22%3A%22feed_mobile%22%2C%2272%22%3A%22feed_mobile%22%2C%22149%22%3A%22true%22%2C%22150%22%3A%22true%22%2C%22205%22%3A%22true%22%2C%2263%22%3A%223%22%2C%2234%22%3A%22true%22%2C%22167%22%3A%22true%22%2C%22183%22%3A%22true%22%2C%22182%22%3A%22true%22%2C%22181%22%3A%22true%22%2C%22184%22%3A%22true%22%2C%22173%22%3A%22true%22%2C%22168%22%3A%22true%22%2C%22180%22%3A%22true%22%2C%2211%22%3A%22true%22%2C%2214%22%3A%22true%22%2C%22101%22%3A%22true%22%2C%224%22%3A%22true%22%2C%22190%22%3A%22true%22%2C%22185%22%3A%22true%22%2C%22213%22%3A%22true%22%2C%22194%22%3A%22true%22%2C%22171%22%3A%22true%22%2C%22188%22%3A%22false%22%2C%22117%22%3A%22top_stories%22%2C%2226%22%3A%223%22%2C%2228%22%3A12%2C%2212%22%3A12%2C%2232%22%3A3%2C%2221%22%3A%5B%7B%22name%22%3A%22face_tracker_version%22%2C%22value%22%3A%2212%22%7D%2C%7B%22name%22%3A%22segmentation%22%2C%22value%22%3A%22segmentation_enabled%22%7D%2C%7B%22name%22%3A%22body_tracking%22%2C%22value%22%3A%22body_tracking_disabled%22%7D%2C%7B%22name%22%3A%22hand_tracking%22%2C%22value%22%3A%22hand_tracking_disabled%22%7D%2C%7B%22name%22%3A%22supported_sdk_versions%22%2C%22value%22%3A%229.0%2C10.0%2C11.0%2C12.0%2C13.0%2C14.0%2C15.0%2C16.0%2C17.0%2C18.0%2C19.0%2C20.0%2C21.0%2C22.0%2C23.0%2C24.0%2C25.0%2C26.0%2C27.0%2C28.0%2C29.0%2C30.0%2C31.0%2C32.0%2C33.0%2C34.0%2C35.0%2C36.0%2C37.0%2C38.0%2C39.0%22%7D%2C%7B%22name%22%3A%22compression%22%2C%22value%22%3A%22etc2_compression%22%7D%2C%7B%22name%22%3A%22world_tracker%22%2C%22value%22%3A%22world_tracker_enabled%22%7D%2C%7B%22name%22%3A%22gyroscope%22%2C%22value%22%3A%22gyroscope_enabled%22%7D%5D%2C%2227%22%3A%22FUSE_BIG%22%2C%2223%22%3A158%2C%2222%22%3A158%2C%22212%22%3A263%2C%22211%22%3A263%2C%22191%22%3A%22Nexus+5X%22%2C%22100%22%3A%5B%7B%22type%22%3A%22MSQRD_MASK%22%2C%22version%22%3A39%2C%22capabilities%22%3A%5B%7B%22name%22%3A%22face_tracker_version%22%2C%22value%22%3A%2212%22%7D%2C%7B%22name%22%3A%22segmentation%22%2C%22value%22%3A%22segmentation_enabled%22%7D%2C%7B%22name%22%3A%22body_tracking%22%2C%22value%22%3A%22body_tracking_disabled%22%7D%2C%7B%22name%22%3A%22hand_tracking%22%2C%22value%22%3A%22hand_tracking_disabled%22%7D%2C%7B%22name%22%3A%22supported_sdk_versions%22%2C%22value%22%3A%229.0%2C10.0%2C11.0%2C12.0%2C13.0%2C14.0%2C15.0%2C16.0%2C17.0%2C18.0%2C19.0%2C20.0%2C21.0%2C22.0%2C23.0%2C24.0%2C25.0%2C26.0%2C27.0%2C28.0%2C29.0%2C30.0%2C31.0%2C32.0%2C33.0%2C34.0%2C35.0%2C36.0%2C37.0%2C38.0%2C39.0%22%7D%2C%7B%22name%22%3A%22compression%22%2C%22value%22%3A%22etc2_compression%22%7D%2C%7B%22name%22%3A%22world_tracker%22%2C%22value%22%3A%22world_tracker_enabled%22%7D%2C%7B%22name%22%3A%22gyroscope%22%2C%22value%22%3A%22gyroscope_enabled%22%7D%5D%7D%2C%7B%22type%22%3A%22FRAME%22%2C%22version%22%3A1%7D%2C%7B%22type%22%3A%22PARTICLE_EFFECT%22%2C%22version%22%3A1%7D%2C%7B%22type%22%3A%22SHADER_FILTER%22%2C%22version%22%3A1%2C%22capabilities%22%3A%5B%7B%22name%22%3A%22multipass%22%2C%22value%22%3A%22true%22%7D%5D%7D%2C%7B%22type%22%3A%22STYLE_TRANSFER%22%2C%22version%22%3A1%2C%22capabilities%22%3A%5B%7B%22name%22%3A%22model_type%22%2C%22value%22%3A%22fuse_big%22%7D%5D%7D%5D%2C%2246%22%3A%22%7Bis_charging%3A%5C%22false%5C%22%2Cbattery_level%3A62%7D%22%2C%2241%22%3A%22" +
                WebUtility.UrlEncode(cursor) +
                @"%22%2C%2251%22%3A%22100000000000001_1548152098_2674b3aa-e355-4de7-8fae-1b0c331178c8%22%2C%22143%22%3A%5B%7B%22qid%22%3A%226649262360191419486%22%2C%22original_qid%22%3A%226649247380124515120%22%2C%22vsid%22%3A%22-3733748612074672266%22%2C%22vspos%22%3A7%2C%22timestamp%22%3A1548152097%7D%2C%7B%22qid%22%3A%226649262360191419486%22%2C%22original_qid%22%3A%226649247380124515120%22%2C%22vsid%22%3A%22-6679162093716348947%22%2C%22vspos%22%3A6%2C%22timestamp%22%3A1548152097%7D%2C%7B%22qid%22%3A%226649262360191419486%22%2C%22original_qid%22%3A%226649247380124515120%22%2C%22vsid%22%3A%22-1711602431940158899%22%2C%22vspos%22%3A5%2C%22timestamp%22%3A1548152095%7D%2C%7B%22qid%22%3A%226649262360191419486%22%2C%22original_qid%22%3A%226649247380124515120%22%2C%22vsid%22%3A%22-5770588365170893128%22%2C%22vspos%22%3A2%2C%22timestamp%22%3A1548152094%7D%2C%7B%22qid%22%3A%226649262360191419486%22%2C%22original_qid%22%3A%226649249081033056138%22%2C%22vsid%22%3A%228683828022988226258%22%2C%22vspos%22%3A1%2C%22timestamp%22%3A1548152085%7D%2C%7B%22qid%22%3A%226649262360191419486%22%2C%22original_qid%22%3A%226649247801130639055%22%2C%22vsid%22%3A%2259918530438223722%22%2C%22vspos%22%3A3%2C%22timestamp%22%3A1548152080%7D%2C%7B%22qid%22%3A%226649262360191419486%22%2C%22original_qid%22%3A%226649248187669843857%22%2C%22vsid%22%3A%22-1016162825425061809%22%2C%22vspos%22%3A1%2C%22timestamp%22%3A1548152079%2C%22objid%22%3A%22141402476777063%22%2C%22vvt%22%3A1277%7D%2C%7B%22qid%22%3A%226649262360191419486%22%2C%22original_qid%22%3A%226649249012399082070%22%2C%22vsid%22%3A%223571626749661948043%22%2C%22vspos%22%3A1%2C%22timestamp%22%3A1548152076%2C%22objid%22%3A%221028273767373009%22%2C%22vvt%22%3A6971%7D%2C%7B%22qid%22%3A%226649262360191419486%22%2C%22original_qid%22%3A%226649249081033056138%22%2C%22vsid%22%3A%224267418171243673658%22%2C%22vspos%22%3A2%2C%22timestamp%22%3A1548152068%2C%22objid%22%3A%222280079258941757%22%2C%22vvt%22%3A21%7D%2C%7B%22qid%22%3A%226649262360191419486%22%2C%22original_qid%22%3A%226649247818376684020%22%2C%22vsid%22%3A%226733857551951722360%22%2C%22vspos%22%3A3%2C%22timestamp%22%3A1548152066%7D%5D%2C%22144%22%3A%5B%5D%2C%22145%22%3A%5B%7B%22storyRankingTime%22%3A1548151941%2C%22storyId%22%3A%22-1381550851640497492%22%7D%2C%7B%22storyRankingTime%22%3A1548151944%2C%22storyId%22%3A%223596943545025865487%22%7D%2C%7B%22storyRankingTime%22%3A1548151941%2C%22storyId%22%3A%226704583185585145194%22%7D%2C%7B%22storyRankingTime%22%3A1548151941%2C%22storyId%22%3A%22-7035392045235379615%22%7D%2C%7B%22storyRankingTime%22%3A1548148649%2C%22storyId%22%3A%226733857551951722360%22%7D%2C%7B%22storyRankingTime%22%3A1548150496%2C%22storyId%22%3A%225678226851901231621%22%7D%2C%7B%22storyRankingTime%22%3A1548151941%2C%22storyId%22%3A%221143464795960667323%22%7D%2C%7B%22storyRankingTime%22%3A1548148546%2C%22storyId%22%3A%22-6679162093716348947%22%7D%2C%7B%22storyRankingTime%22%3A1548148546%2C%22storyId%22%3A%22-677267791097562267%22%7D%2C%7B%22storyRankingTime%22%3A1548151941%2C%22storyId%22%3A%22-1381550851640497492%22%7D%2C%7B%22storyRankingTime%22%3A1548151941%2C%22storyId%22%3A%226704583185585145194%22%7D%2C%7B%22storyRankingTime%22%3A1548148644%2C%22storyId%22%3A%22-8920079890633122752%22%7D%2C%7B%22storyRankingTime%22%3A1548151944%2C%22storyId%22%3A%222569666324270018983%22%7D%2C%7B%22storyRankingTime%22%3A1548151941%2C%22storyId%22%3A%223751609081990054085%22%7D%2C%7B%22storyRankingTime%22%3A1548148734%2C%22storyId%22%3A%22-1016162825425061809%22%7D%2C%7B%22storyRankingTime%22%3A1548151944%2C%22storyId%22%3A%227529513223164715793%22%7D%2C%7B%22storyRankingTime%22%3A1548148926%2C%22storyId%22%3A%227821525578303530709%22%7D%2C%7B%22storyRankingTime%22%3A1548148943%2C%22storyId%22%3A%224267418171243673658%22%7D%2C%7B%22storyRankingTime%22%3A1548151944%2C%22storyId%22%3A%22-1381550851640497492%22%7D%2C%7B%22storyRankingTime%22%3A1548151365%2C%22storyId%22%3A%22-2728400703258953287%22%7D%2C%7B%22storyRankingTime%22%3A1548073155%2C%22storyId%22%3A%22-2829801672120539212%22%7D%2C%7B%22storyRankingTime%22%3A1548151944%2C%22storyId%22%3A%226704583185585145194%22%7D%2C%7B%22storyRankingTime%22%3A1548151944%2C%22storyId%22%3A%22-3004507042989045531%22%7D%2C%7B%22storyRankingTime%22%3A1548151941%2C%22storyId%22%3A%222569666324270018983%22%7D%2C%7B%22storyRankingTime%22%3A1548148546%2C%22storyId%22%3A%22-3733748612074672266%22%7D%2C%7B%22storyRankingTime%22%3A1548148546%2C%22storyId%22%3A%22-1711602431940158899%22%7D%2C%7B%22storyRankingTime%22%3A1548151941%2C%22storyId%22%3A%22-3004507042989045531%22%7D%2C%7B%22storyRankingTime%22%3A1548151944%2C%22storyId%22%3A%223751609081990054085%22%7D%2C%7B%22storyRankingTime%22%3A1548151365%2C%22storyId%22%3A%22-1221928207619926666%22%7D%2C%7B%22storyRankingTime%22%3A1548148644%2C%22storyId%22%3A%2259918530438223722%22%7D%2C%7B%22storyRankingTime%22%3A1548151944%2C%22storyId%22%3A%22-5980946557899928940%22%7D%2C%7B%22storyRankingTime%22%3A1548148926%2C%22storyId%22%3A%223571626749661948043%22%7D%2C%7B%22storyRankingTime%22%3A1548151941%2C%22storyId%22%3A%223751609081990054085%22%7D%2C%7B%22storyRankingTime%22%3A1548151941%2C%22storyId%22%3A%22-3004507042989045531%22%7D%2C%7B%22storyRankingTime%22%3A1548151944%2C%22storyId%22%3A%221225658789307851415%22%7D%2C%7B%22storyRankingTime%22%3A1548148649%2C%22storyId%22%3A%227651879641330615551%22%7D%2C%7B%22storyRankingTime%22%3A1548151944%2C%22storyId%22%3A%22-8292011826942015123%22%7D%2C%7B%22storyRankingTime%22%3A1548151941%2C%22storyId%22%3A%221143464795960667323%22%7D%2C%7B%22storyRankingTime%22%3A1548148546%2C%22storyId%22%3A%224280001592980986594%22%7D%2C%7B%22storyRankingTime%22%3A1548151365%2C%22storyId%22%3A%22-2728400703258953287%22%7D%2C%7B%22storyRankingTime%22%3A1548151944%2C%22storyId%22%3A%22-7035392045235379615%22%7D%2C%7B%22storyRankingTime%22%3A1548151944%2C%22storyId%22%3A%22-3133526333140748512%22%7D%2C%7B%22storyRankingTime%22%3A1548151944%2C%22storyId%22%3A%221143464795960667323%22%7D%2C%7B%22storyRankingTime%22%3A1548151944%2C%22storyId%22%3A%226065511077933873622%22%7D%2C%7B%22storyRankingTime%22%3A1548151365%2C%22storyId%22%3A%22122469249475316538%22%7D%2C%7B%22storyRankingTime%22%3A1548148546%2C%22storyId%22%3A%22-6154358804866338089%22%7D%2C%7B%22storyRankingTime%22%3A1548151941%2C%22storyId%22%3A%222569666324270018983%22%7D%2C%7B%22storyRankingTime%22%3A1548151941%2C%22storyId%22%3A%22-7035392045235379615%22%7D%2C%7B%22storyRankingTime%22%3A1548148546%2C%22storyId%22%3A%22-5770588365170893128%22%7D%5D%2C%2274%22%3A1%2C%22159%22%3A8%2C%22132%22%3A8%2C%2218%22%3A%223%22%2C%2218%22%3A%223%22%2C%22166%22%3A%7B%22styles_id%22%3A%22ee4c624554cd0c350377ed38e2d853cc%22%2C%22pixel_ratio%22%3A3.0%7D%7D%2C%22rerun_param%22%3A%7B%22import%22%3A%22end_cursor%22%2C%22max_runs%22%3A9%2C%22param%22%3A%22after_home_story_param%22%7D%7D%7D&method=get&strip_nulls=true&strip_defaults=true&response_format=flatbuffer&flatbuffer_version=1&flatbuffer_schema_id=10157396173641729&batch_name=fresh_feed_more_data_fetch&locale=en_US&client_country_code=US&fb_api_req_friendly_name=fresh_feed_more_data_fetch&fb_api_caller_class=com.facebook.graphql.executor.NetworkOnlyGraphQLBatchRunner ";
            // Each call replaces the form body in the shared parameter list.
            parameters.Clear();
            // The whole prepared body is carried as one form value with an empty name. How it is
            // written to the wire depends on the authenticator's handling of FormValue parameters.
            parameters.Add(new RequestParameter("", postData, ParameterType.FormValue));
            // Sent as a POST to the batch endpoint with the logger passed through.
            var resultTask = _authenticator.SendRequest(Url, parameters, _logger, MethodType.Post);
            // Reading Result blocks the calling thread; a faulted task throws an
            // AggregateException here. The cast throws if Content is not a string, and a null
            // Content reaches Extract as null.
            return (string)resultTask.Result.Content;
        }

        /// <summary>
        /// Both fields of the result stay null when no cursor is found, even if the reply contains
        /// a sponsored post. AdLink is set only when a cursor and "is_sponsored" both appear, and a
        /// top_level_post_id follows the marker.
        /// </summary>
        public AdResult Extract(string responseAsString)
        {
            // Captures the text after end_cursor":[ plus one or more quotes, lazily up to the
            // first "] on the same line. For end_cursor":["abc"] it captures abc, and for
            // end_cursor":[""xyz"] it captures xyz. The capture must hold at least one character.
            Regex regex = new Regex("end_cursor\":\\[\"{1,}(.+?)\"\\]");
            // Regex.Matches throws on a null input, so a null reply fails here rather than
            // returning an empty result.
            MatchCollection matches = regex.Matches(responseAsString);
            // Repeated cursors are reduced to one entry; only the first, which is the earliest in
            // the reply, is used below.
            var uniques = GetUniques(matches);
            // With no cursor the result is returned empty at once, and the reply is not searched
            // for a sponsored marker.
            if (uniques.Count == 0)
            {
                // Both properties keep their default null.
                return new AdResult();
            }
            else
            {
                // An ordinal, case-sensitive search of the whole reply; only its first occurrence
                // matters to ExtractId.
                if (responseAsString.Contains("is_sponsored"))
                {
                    // The id is taken from the first top_level_post_id at or after that marker; with
                    // none there is no ad link.
                    var id = ExtractId(responseAsString, responseAsString.IndexOf("is_sponsored"));
                    return new AdResult()
                    {
                        AdLink = id == null ? null : "http://www.facebook.com/" + id,
                        NextCursor = uniques[0]
                    };
                }
                else
                {
                    // The reply had a cursor but no sponsored marker, so only the next page is
                    // reported.
                    return new AdResult()
                    {
                        NextCursor = uniques[0]
                    };
                }
            }
        }


    }

    /// <summary>
    /// Holds the two strings Extract produces; a new instance has both null.
    /// </summary>
    public class AdResult
    {
        /// <summary>
        /// Null unless the page contained "is_sponsored", a post id after it and a cursor.
        /// </summary>
        public string AdLink { get; set; }
        /// <summary>
        /// The first distinct end_cursor value in the reply, or null when there was none. It can be
        /// passed as the cursor of a new GetAdActivity to request the next page.
        /// </summary>
        public string NextCursor { get; set; }
    }
}
