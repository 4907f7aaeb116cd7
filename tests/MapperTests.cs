using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using CloudAnalyzer.Common.Mapper;
using CloudAnalyzer.Models;
using CloudAnalyzer.Models.Models;
using EvraTro.DataSource.FacebookDS;
using EvraTro.DataSource.FacebookDS.DataObjects;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;
using Xunit;

namespace FacebookDS.Tests
{
    public class MapperTests
    {
        private const string Owner = "100001";
        private const string Other = "100002";

        private readonly IMapper _mapper = CaModelMapperFactory.NewMapper().AddProfile<FacebookMapperProfile>().Build();

        private static readonly DateTimeOffset Ten = new DateTimeOffset(2021, 1, 1, 10, 0, 0, TimeSpan.Zero);

        private static TranslatedMember Member(string id) => new TranslatedMember { Id = id, Name = "Member " + id };

        private static FacebookMessage Notice(string from, string body, int minutes = 0) => new FacebookMessage
        {
            Id = "n" + minutes + body, Category = CategoryType.Calls, From = Member(from), Body = body, Date = Ten.AddMinutes(minutes)
        };

        private CaConversation MapThread(IEnumerable<string> members, IEnumerable<FacebookMessage> messages, params CategoryType[] categories)
        {
            var thread = new FacebookThread { Id = "t1" };
            thread.To.AddRange(members.Select(Member));
            thread.Messages.AddRange(messages);
            return _mapper.Map<CaConversation>(thread, options =>
            {
                options.Items["Category"] = categories.ToList();
                options.Items["User"] = new MemberDto { Id = Owner };
            });
        }

        [Fact]
        public void FriendMapsToContactWithAddressAndPicture()
        {
            var picture = new AddFileResult { LocalPath = "/saved/100002_n.png", FileName = "100002_n.png" };
            var friend = new FacebookFriend
            {
                Id = Other, FriendFirstName = "Noa", FriendLastName = "Cohen", FriendEmail = "noa.cohen@example.com",
                FriendLocation = new Place { Name = "Haifa, Israel", City = "Haifa", Country = "Israel", Street = "Herzl 1" },
                ImageFile = picture
            };

            var contact = _mapper.Map<CaContact>(friend);

            Assert.Equal((Other, "Noa ", "Cohen", "noa.cohen@example.com", CaRelation.Friend),
                (contact.Identifier, contact.FirstName, contact.LastName, contact.Emails, contact.Relation));
            var address = Assert.Single(contact.Addresses);
            Assert.Equal(("Haifa, Israel", "Haifa", "Israel", "Herzl 1"), (address.Title, address.City, address.Country, address.Street));
            var profilePicture = Assert.Single(contact.ProfilePictures);
            Assert.Equal(FileTypes.Image, profilePicture.FileType);
            Assert.Same(picture, profilePicture.File);
        }

        [Fact]
        public void TwoPersonCallIsMissedFromTheOwnerAndRejectedFromTheOther()
        {
            var calls = MapThread(new[] { Owner, Other },
                new[] { Notice(Owner, "You missed a call"), Notice(Other, "Missed video call", 5), Notice(Other, "The call ended", 9) },
                CategoryType.Calls).Calls.ToList();

            Assert.Equal(new[] { CallType.Missed, CallType.Rejected, CallType.Outgoing }, calls.Select(c => c.Type).ToArray());
            Assert.Equal(Ten, calls[0].CallStart);
            Assert.Equal(MediaType.Video, calls[1].MediaType);
            Assert.Equal(Other, calls[1].Sender.Identifier);
            Assert.All(calls, c => Assert.Null(c.Duration));
        }

        [Fact]
        public void GroupCallHasDurationAndDirectionByWhoEndedIt()
        {
            var members = new[] { Owner, Other, "100003" };
            var byOwner = MapThread(members,
                new[] { Notice(Other, "started a call"), Notice(Owner, "joined the call", 1), Notice("100003", "joined the call", 2), Notice(Owner, "The call ended", 30) },
                CategoryType.Calls).Calls.Single();
            var byOther = MapThread(members,
                new[] { Notice(Owner, "started a call"), Notice(Other, "joined the call", 1), Notice("100003", "joined the call", 2), Notice(Other, "The call ended", 30) },
                CategoryType.Calls).Calls.Single();

            Assert.Equal(TimeSpan.FromMinutes(30), byOwner.Duration);
            Assert.Equal(CallType.Incoming, byOwner.Type);
            Assert.Equal(Other, byOwner.Sender.Identifier);
            Assert.Equal(CallType.Outgoing, byOther.Type);
        }

        [Fact]
        public void GroupCallNeverEndedIsEmittedAfterTheLoop()
        {
            var call = MapThread(new[] { Owner, Other, "100003" },
                new[] { Notice(Other, "started a call"), Notice(Owner, "joined the call", 1) },
                CategoryType.Calls).Calls.Single();

            Assert.Equal(CallType.Missed, call.Type);
            Assert.Equal(Other, call.Sender.Identifier);
            Assert.Equal(Ten, call.CallStart);
            Assert.Null(call.CallEnd);
        }

        [Fact]
        public void MessagesFindTheirAuthorIgnoringCaseAndComeWithoutCalls()
        {
            var text = new FacebookMessage
            {
                Id = "m1", Category = CategoryType.Message, From = Member("ABC"), Body = "hi",
                ExtensibleAttachment = new FbAttachment { Title = "T" }
            };
            text.Attachments.Add(new FbAttachment { Id = "f1", Url = "https://x/clip.mp4?dl=1" });

            var conversation = MapThread(new[] { Owner, "abc" }, new[] { text, Notice(Owner, "You missed a call") }, CategoryType.Message);

            var message = Assert.Single(conversation.Messages);
            Assert.Equal(("m1", "hi\rT\r", "abc"), (message.Identifier, message.Text, message.Author.Identifier));
            Assert.Equal(FileTypes.Video, Assert.Single(message.Files).FileType);
            Assert.Empty(conversation.Calls);
            Assert.True(conversation.Participants.Single(p => p.Identifier == Owner).IsOwner);
        }

        [Fact]
        public void PhotoWithCommentAndLikeMapsToSocialFile()
        {
            var photo = new Photo { Id = "500", Caption = null, Place = new Place { GeoPoint = new GeoPoint { Latitude = 32.8, Longitude = 34.99 } } };
            photo.Comments.Add(new Comment { Id = "500_1", Message = "Lovely", From = Member(Other) });
            photo.Likes.Add(Member("100003"));

            var unsaved = _mapper.Map<CaSocialFile>(photo);
            photo.File = new AddFileResult { LocalPath = "/saved/500_n.jpg" };
            var saved = _mapper.Map<CaSocialFile>(photo);

            Assert.Equal("Uploaded image 500", unsaved.Name);
            Assert.Equal(34.99, unsaved.Location.Longitude);
            var post = Assert.Single(unsaved.Posts);
            Assert.Equal(("500_1", "Lovely", Other), (post.Identifier, post.Text, post.Author.Id));
            var reaction = Assert.Single(unsaved.Reactions);
            Assert.Equal((CaReactionType.Like, "100003"), (reaction.ReactionType, reaction.Liker.Id));
            Assert.Equal(("Uploaded image 500", "500_n.jpg"), (saved.Name, saved.SavedAs.FileName));
            var video = new Video { Id = "600", Title = "Birthday", File = new AddFileResult { LocalPath = "/saved/600_n.mp4" } };
            Assert.Equal("Birthday", _mapper.Map<CaSocialFile>(video).Name);
        }
    }
}
