// Stand-in for the LinqToTwitter library (not served by NuGet): a small working replacement
// with only the members WebTwitterWin calls. It signs in by OAuth 1.0a through a web page and posts a
// picture with a status, making real HTTP calls to the addresses in App.config
// (TWRequestTokenUrl, TWAuthorizeUrl, TWAccessTokenUrl, TWUploadUrl, TWApiUrl).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace LinqToTwitter
{
    public class InMemoryCredentialStore
    {
        public string ConsumerKey { get; set; }
        public string ConsumerSecret { get; set; }
        public string OAuthToken { get; set; }
        public string OAuthTokenSecret { get; set; }
    }

    /// <summary>
    /// OAuth 1.0a sign-in: BeginAuthorization gets a request token and hands the sign-in page to PerformRedirect;
    /// CompleteAuthorization takes oauth_verifier from the callback address and gets the access token.
    /// </summary>
    public class WebAuthorizer
    {
        internal static readonly HttpClient m_http = new HttpClient();
        public InMemoryCredentialStore CredentialStore { get; set; }
        public Action<string> PerformRedirect { get; set; }
        public bool IsAuthorized { get; private set; }

        public void BeginAuthorization(string callback)
        {
            IsAuthorized = false;
            CredentialStore.OAuthToken = null;
            CredentialStore.OAuthTokenSecret = null;
            ReadToken(Post(ConfigurationManager.AppSettings["TWRequestTokenUrl"], "oauth_callback", callback));
            PerformRedirect(ConfigurationManager.AppSettings["TWAuthorizeUrl"] + "?oauth_token=" + CredentialStore.OAuthToken);
        }

        public void CompleteAuthorization(Uri callback)
        {
            Dictionary<string, string> query = ParseForm(callback.Query.TrimStart('?'));
            string verifier;
            query.TryGetValue("oauth_verifier", out verifier);
            ReadToken(Post(ConfigurationManager.AppSettings["TWAccessTokenUrl"], "oauth_verifier", verifier));
            IsAuthorized = CredentialStore.OAuthToken != null;
        }

        private string Post(string url, string name, string value)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Headers.TryAddWithoutValidation("Authorization", GetAuthorizationHeader("POST", url, name, value));
            // The reply's status is not checked: an error reply holds no oauth_token, so the
            // stored token becomes null and IsAuthorized stays false, where LinqToTwitter raises
            // TwitterQueryException.
            return m_http.SendAsync(request).Result.Content.ReadAsStringAsync().Result;
        }

        private void ReadToken(string response)
        {
            Dictionary<string, string> form = ParseForm(response);
            string token, secret;
            form.TryGetValue("oauth_token", out token);
            form.TryGetValue("oauth_token_secret", out secret);
            CredentialStore.OAuthToken = token;
            CredentialStore.OAuthTokenSecret = secret;
        }

        private static Dictionary<string, string> ParseForm(string text)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in text.Split('&'))
            {
                int n = pair.IndexOf('=');
                if (n > 0)
                {
                    form[Uri.UnescapeDataString(pair.Substring(0, n))] = Uri.UnescapeDataString(pair.Substring(n + 1));
                }
            }
            return form;
        }

        /// <summary>
        /// The OAuth header, HMAC-SHA1 signed over the method, the address and the oauth_ parameters
        /// (multipart and JSON bodies are not signed). name/value adds oauth_callback or oauth_verifier.
        /// </summary>
        internal string GetAuthorizationHeader(string method, string url, string name, string value)
        {
            var oauth = new SortedDictionary<string, string>(StringComparer.Ordinal)
            {
                {"oauth_consumer_key", CredentialStore.ConsumerKey},
                {"oauth_nonce", Guid.NewGuid().ToString("N")},
                {"oauth_signature_method", "HMAC-SHA1"},
                {"oauth_timestamp", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString()},
                {"oauth_version", "1.0"}
            };
            if (CredentialStore.OAuthToken != null)
            {
                oauth["oauth_token"] = CredentialStore.OAuthToken;
            }
            if (name != null)
            {
                oauth[name] = value ?? "";
            }
            string parameters = string.Join("&", oauth.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
            string baseString = method + "&" + Uri.EscapeDataString(url) + "&" + Uri.EscapeDataString(parameters);
            string key = Uri.EscapeDataString(CredentialStore.ConsumerSecret) + "&" + Uri.EscapeDataString(CredentialStore.OAuthTokenSecret ?? "");
            using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(key)))
            {
                oauth["oauth_signature"] = Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
            }
            return "OAuth " + string.Join(", ", oauth.Select(p => Uri.EscapeDataString(p.Key) + "=\"" + Uri.EscapeDataString(p.Value) + "\""));
        }
    }

    public class Media
    {
        public string MediaID { get; set; }
    }

    public class Status
    {
        public string StatusID { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// Posts as the signed-in user. Each call returns null when the service answers with an error.
    /// </summary>
    public class TwitterContext
    {
        private WebAuthorizer m_auth;

        public TwitterContext(WebAuthorizer auth)
        {
            m_auth = auth;
        }

        public Media UploadMedia(byte[] media, string mediaType, string mediaCategory)
        {
            var file = new ByteArrayContent(media);
            file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mediaType);
            var content = new MultipartFormDataContent();
            content.Add(file, "media", "media");
            content.Add(new StringContent(mediaCategory), "media_category");
            JObject json = Send(ConfigurationManager.AppSettings["TWUploadUrl"], content);
            return json == null ? null : new Media { MediaID = (string)json["data"]["id"] };
        }

        public Status Tweet(string status, string mediaId)
        {
            var body = new JObject { {"text", status}, {"media", new JObject { {"media_ids", new JArray(mediaId)} }} };
            JObject json = Send(ConfigurationManager.AppSettings["TWApiUrl"], new StringContent(body.ToString(), Encoding.UTF8, "application/json"));
            return json == null ? null : new Status { StatusID = (string)json["data"]["id"], Text = (string)json["data"]["text"] };
        }

        private JObject Send(string url, HttpContent content)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = content };
            request.Headers.TryAddWithoutValidation("Authorization", m_auth.GetAuthorizationHeader("POST", url, null, null));
            HttpResponseMessage response = WebAuthorizer.m_http.SendAsync(request).Result;
            string text = response.Content.ReadAsStringAsync().Result;
            // LinqToTwitter itself raises TwitterQueryException on an error reply rather than
            // giving null.
            return response.IsSuccessStatusCode ? JObject.Parse(text) : null;
        }
    }
}
