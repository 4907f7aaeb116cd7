using System;
using System.IO;
using EvraTro.DataSource.FacebookDS;
using EvraTro.DataSource.FacebookDS.DataObjects;
using Zalvetor.Logger;
using Xunit;

namespace FacebookDS.Tests
{
    public class ActivityLogSubjectTests
    {
        private readonly FacebookActivityLogSubjectRetreiver _retriever =
            new FacebookActivityLogSubjectRetreiver(new FacebookApi(ProcessorTests.SignedIn(), new TextLogger(TextWriter.Null)));

        private object Subject(string title, params string[] urls) =>
            _retriever.RetreiveSubject(new Activity { Title = title, UrlList = urls });

        [Fact]
        public void PostLinkWithUsernameResolvesThroughItsIdToThePost()
        {
            var post = Assert.IsType<Post>(Subject("Dana commented on Sample Bakery's post.",
                "https://www.facebook.com/100001", "https://www.facebook.com/samplebakery/posts/300"));

            Assert.Equal(("200_300", "Fresh bread today", "Sample Bakery shared a post.", "Bread"), (post.Id, post.Message, post.Story, post.Name));
            Assert.Equal(new DateTimeOffset(2021, 3, 4, 9, 30, 0, TimeSpan.Zero), post.Date);
            Assert.Equal((200L, "Sample Bakery", "200"), (post.FromId, post.FromName, post.From.Id));
        }

        [Fact]
        public void IdBearingLinksResolveByTheTitlesWord()
        {
            var photo = Assert.IsType<Photo>(Subject("Dana likes Noa's photo.",
                "https://www.facebook.com/100001", "https://www.facebook.com/photo.php?fbid=500&id=100002"));
            var video = Assert.IsType<Video>(Subject("Dana commented on a video.",
                "https://www.facebook.com/100001", "https://www.facebook.com/permalink.php?post_id=100003_600&ref=1"));

            Assert.Equal(("100002_500", "Sunset", "https://scontent.xx.fbcdn.net/v/500_n.jpg", "https://scontent.xx.fbcdn.net/v/s130x130/500_n.jpg"),
                (photo.Id, photo.Caption, photo.ImageSourceBig, photo.ImageSourceSmall));
            Assert.Equal((960, 720, 100002L, "Noa Cohen"), (photo.Width, photo.Height, photo.OwnerId, photo.Owner.Name));
            Assert.Equal(new DateTimeOffset(2021, 5, 2, 8, 0, 0, TimeSpan.Zero), photo.Modified);
            Assert.Equal(("100003_600", "Birthday", "https://video.xx.fbcdn.net/v/600_n.mp4", 100003L), (video.Id, video.Title, video.Url, video.OwnerId));
            Assert.Equal(new DateTimeOffset(2021, 7, 10, 20, 0, 0, TimeSpan.Zero), video.CreatedTime);
        }

        [Fact]
        public void EventLinkWithoutPostIdGivesTheEvent()
        {
            var facebookEvent = Assert.IsType<FacebookEvent>(Subject("Dana is going to an event.",
                "https://www.facebook.com/100001", "https://www.facebook.com/events/700/"));

            Assert.Equal(("700", "Picnic in the park", "Bring a blanket"), (facebookEvent.Id, facebookEvent.Name, facebookEvent.Description));
            Assert.Equal(new DateTimeOffset(2021, 6, 1, 12, 0, 0, TimeSpan.FromHours(3)), facebookEvent.StartTime);
            Assert.Equal(("Gan Meir", "Tel Aviv", 34.77), (facebookEvent.Place.Name, facebookEvent.Place.City, facebookEvent.Place.GeoPoint.Longitude));
        }

        [Theory]
        [InlineData("Dana updated her status.", "https://www.facebook.com/100001", "https://www.facebook.com/samplebakery/posts/300")]
        [InlineData("Dana commented on a post.", "https://www.facebook.com/samplebakery/posts/300", null)]
        [InlineData("Dana likes a photo.", "https://www.facebook.com/100001", "https://www.facebook.com/photo.php?fbid=999&id=100002")]
        public void NoSupportedWordOneUrlOrUnknownIdGivesNull(string title, string first, string second)
        {
            Assert.Null(second == null ? Subject(title, first) : Subject(title, first, second));
        }
    }
}
