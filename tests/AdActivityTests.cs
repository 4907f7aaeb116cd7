using System.IO;
using EvraTro.DataSource.FacebookDS.Activities;
using Zalvetor.Logger;
using Xunit;

namespace FacebookDS.Tests
{
    public class AdActivityTests
    {
        private static AdResult Page(string cursor) =>
            new GetAdActivity(ProcessorTests.SignedIn(), new TextLogger(TextWriter.Null), cursor).RunActivity();

        [Fact]
        public void PagingOnWithTheCursorReachesTheSponsoredPost()
        {
            var first = new GetAdActivity(ProcessorTests.SignedIn(), new TextLogger(TextWriter.Null)).RunActivity();
            var second = Page(first.NextCursor);
            var last = Page(second.NextCursor);

            Assert.Equal(("story2+/=", null), (first.NextCursor, first.AdLink));
            Assert.Equal(("story4", "http://www.facebook.com/1003"), (second.NextCursor, second.AdLink));
            Assert.Equal((null, null), (last.NextCursor, last.AdLink));
        }

        [Fact]
        public void ExtractTakesTheFirstCursorAndTheFirstSponsoredPost()
        {
            var activity = new GetAdActivity(null, null);

            var result = activity.Extract(
                "{\"top_level_post_id\":\"1\",\"end_cursor\":[\"c1\"]},{\"end_cursor\":[\"c2\"]},{\"end_cursor\":[\"c1\"]}," +
                "{\"is_sponsored\":true,\"top_level_post_id\":\"11\"},{\"is_sponsored\":true,\"top_level_post_id\":\"22\"}");
            var withoutCursor = activity.Extract("{\"is_sponsored\":true,\"top_level_post_id\":\"11\"}");
            var withoutPostId = activity.Extract("{\"top_level_post_id\":\"1\",\"end_cursor\":[\"c1\"]},{\"is_sponsored\":true}");

            Assert.Equal(("c1", "http://www.facebook.com/11"), (result.NextCursor, result.AdLink));
            Assert.Equal((null, null), (withoutCursor.NextCursor, withoutCursor.AdLink));
            Assert.Equal(("c1", null), (withoutPostId.NextCursor, withoutPostId.AdLink));
        }
    }
}
