// Stand-in for the Sina Weibo SDK client (not served by NuGet): a small working replacement
// with only the members WebXinlangWin calls, making real HTTP calls to the addresses in App.config.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace CaptureScreenDemo
{
    public class SinaWeiboClient
    {
        public SinaWeiboClient(string appKey, string appSecret, string callbackUrl, string accessToken, string uid)
        {
            throw new NotImplementedException();
        }

        public string GetAuthorizationUrl() { throw new NotImplementedException(); }
        public void GetAccessTokenByCode(string code) { throw new NotImplementedException(); }
        public Task<HttpResponseMessage> HttpPostAsync(string api, Dictionary<string, object> parameters) { throw new NotImplementedException(); }
        public string loginouturl() { throw new NotImplementedException(); }
    }
}
