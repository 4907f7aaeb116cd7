// Stand-in for the Facebook sign-in service (EvraTro.DataSource.FacebookAuth): SignIn signs in as
// the account of a Facebook stand-in snapshot, and every request goes to that stand-in.
using System.Collections.Generic;
using System.Threading.Tasks;
using EvraTro.SDK.DTO;
using EvraTro.SDK.Enums;
using EvraTro.SDK.Interfaces;
using Zalvetor.Logger;

namespace EvraTro.DataSource.FacebookAuth
{
    public enum AuthenticationType
    {
        OAuth,
        CookiesAuthentication
    }

    public class FacebookAuthenticator : ISdkAuthenticatorProcessor
    {
        private readonly FacebookStandIn _facebook;

        public FacebookAuthenticator(FacebookStandIn facebook)
        {
            _facebook = facebook;
        }

        public AuthenticationType AuthenticationType { get; set; }

        public MemberDto User { get; private set; }

        public void SignIn() => User = _facebook.Account;

        public Task<ResponseDto> SendRequest(string url, List<RequestParameter> parameters, ILogger logger, MethodType method = MethodType.Get)
        {
            logger?.WriteDebug("{0} {1}", method, url);
            return Task.FromResult(_facebook.Answer(url, parameters, method));
        }
    }
}
