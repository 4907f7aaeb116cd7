using System.Linq;
using EvraTro.DataSource.FacebookDS;
using EvraTro.DataSource.FacebookDS.DataObjects;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;
using Zalvetor.Logger;
using Xunit;

namespace FacebookDS.Tests
{
    public class ConverterTests
    {
        private readonly RecordingServerProcessor _host = new RecordingServerProcessor();
        private readonly FacebookDtoConverter _converter = new FacebookDtoConverter();

        private static TranslatedMember Member(string id, string name = null) => new TranslatedMember { Id = id, Name = name ?? "Member " + id };

        [Fact]
        public void PostGivesItsFileAndCommentLinkedToIt()
        {
            var post = new Post { Id = "200_300", Message = "Fresh bread", FromId = 200, FromName = "Sample Bakery", From = Member("200", "Sample Bakery") };
            post.To.Add(Member("100002"));
            post.Attachments.Add(new FbAttachment { AddFileResult = new AddFileResult { LocalPath = "/saved/bread.jpg", FileName = "bread.jpg", Extention = ".jpg", FileSize = 42 } });
            post.Comments.Add(new Comment { Id = "300_1", Message = "Yum", From = Member("100003") });

            var elements = _converter.ConvertPost(post, _host);

            Assert.Equal(3, elements.Count);
            var postDto = Assert.IsType<EventDto>(elements[0]);
            var file = Assert.IsType<FileDto>(elements[1]);
            var comment = Assert.IsType<EventDto>(elements[2]);
            Assert.Equal(ElementContentType.Post, postDto.ContentType);
            Assert.Contains("Fresh bread", postDto.ExtraData.Select(e => e.Text));
            Assert.Same(file, Assert.Single(postDto.Files));
            Assert.Equal(("bread", ElementContentType.ImageFile, 42L), (file.Name, file.ContentType, file.Size));
            Assert.Equal(postDto.Id, file.Parent.ParentId);
            Assert.Equal(ElementContentType.Comment, comment.ContentType);
            Assert.Equal(postDto.Id, comment.Parent.ParentId);
            Assert.Equal("Yum", comment.ExtraData.Single().Text);
            Assert.Equal(("100002", RoleType.To), (postDto.Participants[0].Id, postDto.Participants[0].Role));
            Assert.Equal(("200", RoleType.Author), (postDto.Participants.Last().Id, postDto.Participants.Last().Role));
        }

        [Fact]
        public void PostWithNoAuthorStillGivesItsFile()
        {
            var post = new Post { Id = "200_301" };
            post.Attachments.Add(new FbAttachment { AddFileResult = new AddFileResult { LocalPath = "/saved/a.jpg", FileName = "a.jpg", Extention = ".jpg" } });

            var file = Assert.IsType<FileDto>(_converter.ConvertPost(post, _host)[1]);

            Assert.Equal(RoleType.Author, file.Participants.Single().Role);
        }

        [Fact]
        public void EventKeepsEachInviteesFirstStatusAndNeedsNoBigPicture()
        {
            var facebookEvent = new FacebookEvent { Id = "700", Name = "Picnic" };
            facebookEvent.Attending.Add(Member("1"));
            facebookEvent.Declined.AddRange(new[] { Member("2"), Member("1") });
            facebookEvent.Maybe.AddRange(new[] { Member("3"), Member("2") });
            facebookEvent.Invited.AddRange(new[] { Member("1"), Member("4") });

            var eventDto = Assert.IsType<EventDto>(_converter.ConvertEvent(facebookEvent, _host).Single());

            Assert.Empty(eventDto.Files);
            Assert.Equal(new[] { ("1", ReplyStatusType.Attending), ("2", ReplyStatusType.Declined), ("3", ReplyStatusType.Maybe), ("4", ReplyStatusType.Noreply) },
                eventDto.Participants.Select(p => (p.Id, p.Status)));
        }

        [Fact]
        public void MessagesAreOutgoingFromTheExtractedMemberAndLoseTheMapsLinkPrefix()
        {
            _converter.AddExtractedMemberId("100001");
            var thread = new FacebookThread { Id = "t1" };
            thread.To.AddRange(new[] { Member("100001"), Member("100002") });
            thread.Messages.Add(new FacebookMessage { Id = "m1", Category = CategoryType.Message, From = Member("100001"), Body = "https://lm.facebook.com/l.php?u=https://maps.example.com/maps/place/1" });
            thread.Messages.Add(new FacebookMessage { Id = "m2", Category = CategoryType.Message, From = Member("100002"), Body = "see https://lm.facebook.com/l.php?u=https://example.com/x" });

            var messages = _converter.ConvertFacebookThread(thread, _host, new TextLogger(System.IO.TextWriter.Null)).Select(m => m.Item1).ToList();

            Assert.Equal(ElementContentType.MessageWithAttachmentOutgoing, messages[0].ContentType);
            Assert.Equal(ElementContentType.MessageWithAttachmentIncoming, messages[1].ContentType);
            Assert.Equal("https://maps.example.com/maps/place/1", messages[0].ExtraData[0].Text);
            Assert.Equal("see https://lm.facebook.com/l.php?u=https://example.com/x", messages[1].ExtraData[0].Text);
            Assert.Equal(RoleType.Author, messages[1].Participants.Single(p => p.Id == "100002").Role);
        }
    }
}
