namespace EvraTro.DataSource.FacebookDS
{
    using System.Collections.Generic;
    using System.Linq;

    using EvraTro.DataSource.FacebookDS.DataObjects;
    using EvraTro.DataSource.SdkCommon.Domain;
    using EvraTro.Utils;

    /// <summary>
    /// Class to Retrieve Activity Log Subject from Facebook Api
    /// Skip related subjects like : pages, categories and etc
    /// </summary>
    public class FacebookActivityLogSubjectRetreiver
    {
        /// <summary>
        /// Used for every post, photo, video, event and name lookup made while resolving a subject.
        /// </summary>
        private FacebookApi _api;
        
        /// <summary>
        /// Matched as lowercase substrings of the title, so plural wording such as "photos" or
        /// "albums" also qualifies.
        /// </summary>
        private IList<string> _supportedItems;

        public FacebookActivityLogSubjectRetreiver(FacebookApi api)
        {
            this._api = api;
            this._supportedItems = new List<string>
                {
                    "photo",
                    "video",
                    "post",
                    "comment",
                    "album",
                    "gif",
                    "event"
                };
        }

        /// <summary>
        /// Returns null when the title or URL list is empty, no supported word is in the title, no
        /// link is chosen, or the API lookup returns nothing.
        /// </summary>
        public TranslatedObject RetreiveSubject(Activity activity)
        {
            if (string.IsNullOrEmpty(activity.Title) || activity.UrlList == null || !activity.UrlList.Any())
            {
                return null;
            }

            // Lowered once so every later Contains check on the title is case-insensitive.
            var title = activity.Title.ToLower();
            if (this._supportedItems.Any(item => title.Contains(item)))
            {
                var link = this.GetLink(activity.UrlList);

                if (!string.IsNullOrEmpty(link))
                {
                    var id = string.Empty;
                    // The branch order matters because one link can match several patterns; group
                    // and event links are checked before the generic /photos/ and /posts/ forms.
                    if (link.Contains("/groups/"))
                    {
                        var groupId = RegexUtil.ExtractFirstMacth(link, @"/groups/([0-9]+)");
                        var postId = RegexUtil.ExtractFirstMacth(link, @"id=([0-9]+)");
                        // Group posts are addressed as "<groupId>_<postId>", for example
                        // "/groups/111/?id=222" gives "111_222".
                        id = groupId + "_" + postId;
                    }
                    else if (link.Contains("/events/"))
                    {
                        var eventId = RegexUtil.ExtractFirstMacth(link, @"/events/([0-9]+)");
                        var postId = RegexUtil.ExtractFirstMacth(link, @"id=([0-9]+)");
                        // An event link without an id= parameter refers to the event itself rather
                        // than to a post inside it.
                        if (string.IsNullOrEmpty(postId))
                        {
                            return this.GetEvent(eventId);
                        }
                        

                        id = eventId + "_" + postId;
                    }
                    else if (link.Contains("/photos/"))
                    {
                        id = this.GetItemIdByType(link, "photos");
                        return this.GetPhoto(id);
                    }
                    else if (link.Contains("/albums/"))
                    {
                        id = this.GetItemIdByType(link, "albums");
                        // Albums, posts and videos found by path are all looked up as posts,
                        // whatever the title says.
                        return this.GetPost(id);
                    }
                    else if (link.Contains("/posts/"))
                    {
                        id = this.GetItemIdByType(link, "posts");
                        return this.GetPost(id);
                    }
                    else if (link.Contains("/videos/"))
                    {
                        id = this.GetItemIdByType(link, "videos");
                        return this.GetPost(id);
                    }
                    else if (link.Contains("post_id="))
                    {
                        // The trailing "&" stops the match before the next query parameter; the
                        // second pattern handles post_id as the last parameter.
                        id = RegexUtil.ExtractFirstMacth(link, @"post_id=([0-9_]+)&");
                        if (string.IsNullOrEmpty(id))
                        {
                            id = RegexUtil.ExtractFirstMacth(link, @"post_id=([0-9_]+)");
                        }
                    }
                    else if (link.Contains("/event/"))
                    {
                        var eventId = RegexUtil.ExtractFirstMacth(link, @"/event/([0-9]+)");
                        return this.GetEvent(eventId);
                    }
                    else
                    {
                        // Fallback for links carrying fbid and id parameters; the result is
                        // "<id>_<fbid>", for example "fbid=5&id=7" gives "7_5".
                        var fbid = RegexUtil.ExtractFirstMacth(link, @"fbid=([0-9]+)&");
                        var pageId = RegexUtil.ExtractFirstMacth(link, @"&id=([0-9]+)");
                        id = pageId + "_" + fbid;
                    }

                    // Checked in this order, so a title mentioning both a photo and a post
                    // resolves as a photo.
                    if (title.Contains("photo"))
                    {
                        return this.GetPhoto(id);
                    }

                    if (title.Contains("video"))
                    {
                        return this.GetVideo(id);
                    }

                    if (title.Contains("post"))
                    {
                        return this.GetPost(id);
                    }

                    if (title.Contains("comment") || title.Contains("album") || title.Contains("gif"))
                    {
                        return this.GetPost(id);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds "&lt;ownerId&gt;_&lt;itemId&gt;", for example "facebook.com/123/posts/456" gives
        /// "123_456". A non-numeric owner name is resolved to its id through the API.
        /// </summary>
        private string GetItemIdByType(string link, string type)
        {
            var userId = RegexUtil.ExtractFirstMacth(link, @"facebook.com/([0-9]+)/" + type);
            if (string.IsNullOrEmpty(userId))
            {
                var userName = RegexUtil.ExtractFirstMacth(link, @"facebook.com/(.+?)/" + type);
                userId = this.GetItemId(userName);
            }

            var itemId = RegexUtil.ExtractFirstMacth(link, @"/" + type + @"/([0-9]+)");

            return userId + "_" + itemId;
        }

        /// <summary>
        /// In case there is more then 1 url get the correct one based on priority list
        /// </summary>
        /// <param name="urlList">Url list</param>
        /// <returns>correct url</returns>
        private string GetLink(IList<string> urlList)
        {
            // Index 0 is always skipped, and for the query-parameter forms so is any copy of the
            // first URL. The id-bearing forms are tried before the path forms.
            var link = urlList.Where((url, i) => url.Contains("fbid=") && (i > 0 && url != urlList[0])).FirstOrDefault();

            if (string.IsNullOrEmpty(link))
            {
                link = urlList.Where((url, i) => url.Contains("post_id=") && (i > 0 && url != urlList[0])).FirstOrDefault();
            }

            if (string.IsNullOrEmpty(link))
            {
                link = urlList.Where((url, i) => url.Contains("&id=") && (i > 0 && url != urlList[0])).FirstOrDefault();
            }

            if (string.IsNullOrEmpty(link))
            {
                link = urlList.Where((url, i) => url.Contains("/photos/") && i > 0).FirstOrDefault();
            }

            if (string.IsNullOrEmpty(link))
            {
                link = urlList.Where((url, i) => url.Contains("/albums/") && i > 0).FirstOrDefault();
            }
            if (string.IsNullOrEmpty(link))
            {
                link = urlList.Where((url, i) => url.Contains("/events/") && i > 0).FirstOrDefault();
            }
            if (string.IsNullOrEmpty(link))
            {
                link = urlList.Where((url, i) => url.Contains("/event/") && i > 0).FirstOrDefault();
            }

            if (string.IsNullOrEmpty(link))
            {
                link = urlList.Where((url, i) => url.Contains("/posts/") && i > 0).FirstOrDefault();
            }

            if (string.IsNullOrEmpty(link))
            {
                link = urlList.Where((url, i) => url.Contains("/videos/") && i > 0).FirstOrDefault();
            }

            // Last resort: pairs a /photo/ URL with the /page/ or /profile/ URL directly before it
            // and builds a "/photos/" link, which RetreiveSubject then handles in its photos
            // branch.
            if (string.IsNullOrEmpty(link))
            {
                var photoUrl = urlList.Where((url, i) => url.Contains("/photo/") && i > 1).FirstOrDefault();
                // LastOrDefault picks the profile or page entry nearest the end that still has a
                // /photo/ URL right after it.
                var user = urlList.Where((url, i) => i < urlList.Count - 1 && (urlList[i + 1].Contains("/photo/") && (url.Contains("/page/")||url.Contains("/profile/")))).LastOrDefault();

                if (!string.IsNullOrEmpty(photoUrl) && !string.IsNullOrEmpty(user))
                {
                    var photoId = RegexUtil.ExtractFirstMacth(photoUrl, @"/photo/([0-9]+)?");
                    // A profile id is preferred; the page id is used only when no profile id is
                    // found.
                    var userId = RegexUtil.ExtractFirstMacth(user, @"/profile/([0-9]+)");
                    if (string.IsNullOrEmpty(userId))
                    {
                        userId = RegexUtil.ExtractFirstMacth(user, @"/page/([0-9]+)");
                    }

                    link = @"www.facebook.com/" + userId + @"/photos/" + photoId;
                }
            }



            return link;
        }

        /// <summary>
        /// Returns the first item of the API result, or null when the result is null or has no
        /// items.
        /// </summary>
        private Post GetPost(string id)
        {
            var result = this._api.GetPost(id);
            if (result == null || !result.Items.Any())
            {
                return null;
            }

            return result.Items.FirstOrDefault();
        }

        private Photo GetPhoto(string id)
        {
            var result = this._api.GetPhoto(id);
            if (result == null || !result.Items.Any())
            {
                return null;
            }

            return result.Items.FirstOrDefault();
        }

        private Video GetVideo(string id)
        {
            var result = this._api.GetVideo(id);
            if (result == null || !result.Items.Any())
            {
                return null;
            }

            return result.Items.FirstOrDefault();
        }

        private FacebookEvent GetEvent(string id)
        {
            var result = this._api.GetEvent(id);
            if (result == null || !result.Items.Any())
            {
                return null;
            }

            return result.Items.FirstOrDefault();
        }
        

        private string GetItemId(string uniqueName)
        {
            var result = this._api.GetItem(uniqueName);
            if (result == null || !result.Items.Any())
            {
                return null;
            }

            return result.Items.First()?.Id;
        }
    }
}
