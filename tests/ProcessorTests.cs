using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Authentication;
using System.Threading.Tasks;
using CloudAnalyzer.Models;
using EvraTro.DataSource.FacebookAuth;
using EvraTro.DataSource.FacebookDS;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;
using EvraTro.SDK.Interfaces;
using Zalvetor.Logger;
using Xunit;

namespace FacebookDS.Tests
{
    public class ProcessorTests
    {
        internal static readonly string SamplePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-account.json");

        private readonly RecordingServerProcessor _host = new RecordingServerProcessor();
        private readonly ISdkDsProcessor _processor = new FacebookDsProcessor();

        internal static FacebookAuthenticator SignedIn()
        {
            var authenticator = new FacebookAuthenticator(FacebookStandIn.Load(SamplePath));
            authenticator.SignIn();
            return authenticator;
        }

        private void Start(ISdkAuthenticatorProcessor authenticator) =>
            _processor.Start(authenticator, _host, new TextLogger(TextWriter.Null), "facebook", new Filter(), new AuthResultDto(), "person");

        private CaContact Contact(string id) => _host.CaModels.Select(m => m.Model).OfType<CaContact>().Single(c => c.Identifier == id);

        [Fact]
        public void StartDeliversEachFriendAsContactWithPicture()
        {
            Start(SignedIn());

            Assert.Equal(new[] { "100002", "100003", "100004" }, _host.CaModels.Select(m => m.Model.Identifier));
            Assert.All(_host.CaModels, m => Assert.Equal(CategoryType.Contact, m.Category));
            var file = Assert.Single(_host.Files);
            Assert.Equal(("https://scontent.xx.fbcdn.net/v/p100x100/100002_n.png?oh=1", ".png", FileTypes.Image), (file.Uri, file.Extension, file.Type));
            Assert.Equal(0x89, file.Bytes[0]);
            Assert.Equal("/saved/100002_n.png", Contact("100002").ProfilePictures.Single().File.LocalPath);
            Assert.Null(Contact("100003").ProfilePictures.Single().File);
            Assert.Equal("Haifa", Contact("100004").Addresses.Single().City);
            Assert.Equal(new[] { (true, 3), (false, 1), (false, 1), (false, 1) }, _host.Progress);
            Assert.Empty(_host.Errors);
            Assert.True(_host.Finished);
        }

        [Fact]
        public void StartWithoutSignedInUserThrowsBeforeAnythingReachesTheHost()
        {
            var authenticator = new FacebookAuthenticator(FacebookStandIn.Load(SamplePath));

            Assert.Throws<AuthenticationException>(() => Start(authenticator));
            Assert.Empty(_host.CaModels);
            Assert.Empty(_host.Progress);
            Assert.False(_host.Finished);
        }

        [Fact]
        public void PictureThatKeepsFailingIsTriedThreeTimesAndTheExtractionGoesOn()
        {
            var authenticator = new FailingFilesAuthenticator(SignedIn());

            Start(authenticator);

            Assert.Equal(3, authenticator.FileTries);
            Assert.Empty(_host.Files);
            Assert.Null(Contact("100002").ProfilePictures.Single().File);
            Assert.Equal(3, _host.CaModels.Count);
            Assert.True(_host.Finished);
        }

        [Fact]
        public void StopDuringTheExtractionStopsFurtherFriends()
        {
            _host.OnCaModel = model => _processor.Stop(true);

            Start(SignedIn());

            Assert.Equal("100002", _host.CaModels.Single().Model.Identifier);
            Assert.True(_host.Finished);
        }

        /// <summary>Answers as the signed-in stand-in does, but fails every request for the picture file.</summary>
        private class FailingFilesAuthenticator : ISdkAuthenticatorProcessor
        {
            private readonly ISdkAuthenticatorProcessor _inner;

            public FailingFilesAuthenticator(ISdkAuthenticatorProcessor inner)
            {
                _inner = inner;
            }

            public int FileTries { get; private set; }

            public MemberDto User => _inner.User;

            public Task<ResponseDto> SendRequest(string url, List<RequestParameter> parameters, ILogger logger, MethodType method = MethodType.Get)
            {
                if (url.Contains("100002_n.png"))
                {
                    FileTries++;
                    throw new IOException("connection reset");
                }

                return _inner.SendRequest(url, parameters, logger, method);
            }
        }
    }
}
