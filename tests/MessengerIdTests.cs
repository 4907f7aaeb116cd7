using EvraTro.DataSource.FacebookDS;
using EvraTro.DataSource.FacebookDS.DataObjects;
using Newtonsoft.Json;
using Xunit;

namespace FacebookDS.Tests
{
    public class MessengerIdTests
    {
        [Fact]
        public void ThreadMessageReadsIdsFromRowIdAndLink()
        {
            var withUser = new FacebookThreadMessage();
            withUser.ParseFackbookId("row_header_id_user:100002");
            withUser.ParseMessageId("/messages/read/?tid=cid.c.1%3A2&refid=11#fua");

            Assert.Equal("100002", withUser.OtherUserFackbookId);
            Assert.Equal("tid=cid.c.1%3A2&refid=11", withUser.MessageUrlParameter);
            Assert.Equal("cid.c.1:2", withUser.ThreadId);

            var withThread = new FacebookThreadMessage();
            withThread.ParseFackbookId("row_header_id_thread:555");
            withThread.ParseMessageId("/messages/read/?tid=cid.c.1%3A2");

            Assert.Null(withThread.OtherUserFackbookId);
            Assert.Equal("555", withThread.ThreadId);
        }

        [Theory]
        [InlineData("something_else:1")]
        [InlineData(null)]
        public void OtherIdFormsGiveNeitherId(string id)
        {
            var message = new FacebookThreadMessage();
            message.ParseFackbookId(id);

            Assert.Null(message.OtherUserFackbookId);
            Assert.Null(message.ThreadId);
        }

        [Fact]
        public void LinkWithoutQueryOrTidGivesNoThread()
        {
            var message = new FacebookThreadMessage();
            message.ParseMessageId("/messages/read/");
            Assert.Null(message.MessageUrlParameter);
            Assert.Null(message.ThreadId);

            message.ParseMessageId("/messages/read/?refid=11");
            Assert.Null(message.ThreadId);
        }

        [Theory]
        [InlineData("{\"mid\":\"mid.$cAAA1\"}", "mid.$cAAA1")]
        [InlineData("row mid.$cAAA2&x=1", "mid.$cAAA2")]
        [InlineData("no message id", null)]
        public void MessageContentFindsMid(string text, string expected)
        {
            var content = new FacebookMessageContent();
            content.ParseMessageId(text);
            Assert.Equal(expected, content.MessageId);
        }

        [Fact]
        public void ParticipantsMatchByIdThenNameThenAdditionalValue()
        {
            var message = new FacebookThreadMessage();
            message.AddOrUpdateParticipant("1", "Noa");
            message.AddOrUpdateParticipant(null, "Amir", "amir@example.com");

            message.AddOrUpdateParticipant("1", "Noa Cohen");
            message.AddOrUpdateParticipant("2", "Amir");
            message.AddOrUpdateParticipant("3", null, "amir@example.com");
            message.AddOrUpdateParticipant("4", "Lea");

            Assert.Collection(message.Participants,
                p => Assert.Equal(("1", "Noa Cohen", (string)null), (p.Id, p.Name, p.AdditionalValue)),
                p => Assert.Equal(("3", "Amir", "amir@example.com"), (p.Id, p.Name, p.AdditionalValue)),
                p => Assert.Equal(("4", "Lea", (string)null), (p.Id, p.Name, p.AdditionalValue)));
        }

        [Fact]
        public void MessagesNodeBindsMessageWithBlobAttachment()
        {
            const string json = @"{""__typename"":""UserMessage"",""message_id"":""mid.$cAAA1"",
                ""message_sender"":{""id"":""100002"",""email"":""noa@facebook.com""},
                ""timestamp_precise"":""1612345678901"",""message"":{""text"":""hi""},
                ""blob_attachments"":[{""__typename"":""MessageImage"",""filename"":""image-1.png"",
                    ""preview"":{""uri"":""https://x/p.png""},""large_preview"":{""uri"":""https://x/l.png""},
                    ""original_extension"":""png""}]}";

            var node = JsonConvert.DeserializeObject<MessagesNode>(json);

            Assert.Equal("mid.$cAAA1", node.MessageId);
            Assert.Equal("100002", node.MessageSender.Id);
            Assert.Equal("hi", node.Message.Text);
            Assert.Equal(0, node.Ttl);
            Assert.Null(node.Sticker);
            var blob = Assert.Single(node.BlobAttachments);
            Assert.Equal(("MessageImage", "image-1.png", "https://x/l.png", "png"), (blob.Typename, blob.Filename, blob.LargePreview.Uri, blob.OriginalExtension));
        }
    }
}
