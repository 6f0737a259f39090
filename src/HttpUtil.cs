/*
 * Sends the client's HTTP requests: a GET to the root servlet and a form POST to the
 * identity-provider endpoint, both under a configured root URI, and form or multipart POSTs to the
 * account service under serverUri. Every call builds its own HttpClient and wraps the reply in an
 * HttpResult. Where the handler's proxy setup succeeds, it routes through the system default
 * proxy, with credentials read from settings into static fields shared by all calls. The account
 * calls copy the caller's cookies into a new container and return what that container holds after
 * the reply, so a caller can pass the cookies from one call into the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Collections;
using System.Text;

using Newtonsoft.Json;

namespace DrareLio
{
    class HttpUtil
    {
        static string defaultRootUri = "https://portal.example/";

        /// <summary>
        /// Base for the account endpoints. When null, postDataAsync and postMultiPart build a path
        /// with no host, "/brasaroCloudWeb/Account/exec", so it must be set before those calls.
        /// </summary>
        public static string serverUri = null;

        /// <summary>
        /// Posts to the account exec endpoint with no cookies and no secure token.
        /// </summary>
        public async static System.Threading.Tasks.Task<HttpResult> postDataAsync(List<KeyValuePair<String, String>> postData)
        {
            return await postDataAsync(postData, null, null);
        }

        /// <summary>
        /// Asks the root servlet where the company's server lives by sending the login ID as a GET
        /// query. The ID is URL encoded, so characters like '&amp;' or '#' stay in the ID.
        /// </summary>
        public async static System.Threading.Tasks.Task<HttpResult> rootRequestAsync(string coLoginID)
        {
            // An empty or missing rootUri setting falls back to the built-in default.
            string rootUri = Properties.Settings.Default.rootUri;
            if (rootUri == null || rootUri.Length <= 0)
                rootUri = defaultRootUri;
            // Adds the separating slash only when the root lacks one, so "root" and "root/" both
            // give "root/mpsroot/RequestServlet".
            string rootRequestUri = rootUri.EndsWith("/") ? rootUri + "mpsroot/RequestServlet" : rootUri + "/mpsroot/RequestServlet";

            HttpClient httpClient;
            // If building or configuring the handler throws, the request goes out on a default
            // HttpClient, which gets none of the proxy credentials set here.
            try
            {
                HttpClientHandler handler = new HttpClientHandler();
                setProxySetting(handler);
                httpClient = new HttpClient(handler);
            }
            catch (Exception e) { httpClient = new HttpClient(); }

            string uri = rootRequestUri + "?coLoginId=" + Uri.EscapeDataString(coLoginID);
            var httpResponseMessage =  await httpClient.GetAsync(uri);

            // The body is left unread in httpResponseMessage, and the caller reads it from there.
            var result = new HttpResult()
            {
                StatusCode = httpResponseMessage.StatusCode,
                httpResponseMessage = httpResponseMessage,
                etc = ""
            };  
            return result;
        }

        /// <summary>
        /// Posts the login ID as a form field named coLoginId to sso/idpinfo under the root URI,
        /// with the same root fallback and proxy handling as rootRequestAsync.
        /// </summary>
        public async static System.Threading.Tasks.Task<HttpResult> getIdpInfoAsync(string coLoginID)
        {
            string rootUri = Properties.Settings.Default.rootUri;
            if (rootUri == null || rootUri.Length <= 0)
                rootUri = defaultRootUri;

            string rootRequestUri = rootUri.EndsWith("/") ? rootUri + "sso/idpinfo" : rootUri + "/sso/idpinfo";

            HttpClient httpClient;
            try
            {
                HttpClientHandler handler = new HttpClientHandler();
                setProxySetting(handler);
                httpClient = new HttpClient(handler);
            }
            catch (Exception e) { httpClient = new HttpClient(); }

            List<KeyValuePair<String, String>> postData = new List<KeyValuePair<String, String>>();
            postData.Add(new KeyValuePair<String, String>("coLoginId", coLoginID));
            HttpContent content = null;
            // When FormUrlEncodedContent throws, content stays null and the body is built by hand
            // below.
            try
            {
                content = new FormUrlEncodedContent(postData);
            }
            catch (Exception e) { }

            if (content == null)
            {
                // Produces key=value pairs joined by '&', each side escaped by
                // WebUtility.UrlEncode, so the pairs ("a","x y") and ("b","1") give "a=x+y&b=1".
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<String, String> map in postData)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append("&");
                    }
                    sb.Append(WebUtility.UrlEncode(map.Key));
                    sb.Append("=");
                    sb.Append(WebUtility.UrlEncode(map.Value));
                }
                content = new StringContent(sb.ToString(), Encoding.UTF8, "application/x-www-form-urlencoded");
            }

            var httpResponseMessage = await httpClient.PostAsync(rootRequestUri, content);

            var result = new HttpResult()
            {
                StatusCode = httpResponseMessage.StatusCode,
                httpResponseMessage = httpResponseMessage,
                etc = ""
            };
            return result;
        }

        /// <summary>
        /// Proxy credentials shared by all requests, filled from settings while either is still
        /// null.
        /// </summary>
        private static string proxyAccount = null;
        private static string proxyPassword = null;

        /// <summary>
        /// Points the handler at the system default proxy and attaches credentials when at least
        /// one of the account or password is known.
        /// </summary>
        private static void setProxySetting(HttpClientHandler handler)
        {
            handler.UseProxy = true;
            handler.Proxy = WebRequest.DefaultWebProxy;

            // Settings are read again on every call while either value is null, as when only a
            // user name is configured.
            if (proxyAccount == null || proxyPassword == null)
            {
                string b64 = Properties.Settings.Default.proxyUserName;
                if (b64 != null && b64.Length > 0)
                {
                    // The stored setting goes through MsgUtil.fromBase64 before use, and an empty
                    // setting leaves the field null.
                    proxyAccount = MsgUtil.fromBase64(b64);
                }

                b64 = Properties.Settings.Default.proxyPassword;
                if (b64 != null && b64.Length > 0)
                {
                    proxyPassword = MsgUtil.fromBase64(b64);
                }
            }

            // With only one value known, the other is passed to NetworkCredential as null.
            if (proxyAccount != null || proxyPassword != null)
            {
                handler.Proxy.Credentials = new NetworkCredential(proxyAccount, proxyPassword);
            }
        }

        /// <summary>
        /// Posts form data to exec under serverUri, sending the given cookies and an optional
        /// token, and returns the cookies held for the account path afterwards.
        /// </summary>
        public async static System.Threading.Tasks.Task<HttpResult> postDataAsync(List<KeyValuePair<String, String>> postData, IEnumerable<Cookie> cookies, String secureToken)
        {
            string _serverUri = (HttpUtil.serverUri == null) ? "" : HttpUtil.serverUri;
            string contextUri = _serverUri.EndsWith("/") ? _serverUri + "brasaroCloudWeb/Account" : _serverUri + "/brasaroCloudWeb/Account";
            string requestUrl = contextUri + "/exec";

            // The pair is added to the caller's own list, so the list still holds it after the
            // call returns.
            if(secureToken != null) postData.Add(new KeyValuePair<String, String>("securetoken", secureToken));

            var cookieContainer = new CookieContainer();
            if (cookies != null)
            {
                foreach (var cookie in cookies)
                {
                    // Only name and value are copied, and each cookie is rebound to the account
                    // URI without its own domain, path or expiry.
                    cookieContainer.SetCookies(new Uri(contextUri), cookie.Name + "=" + cookie.Value);
                }
            }
            var handler = new HttpClientHandler
            {
                CookieContainer = cookieContainer
            };
            // A failure here is ignored, and the request uses whatever proxy settings were applied
            // before it.
            try
            {
                setProxySetting(handler);
            }
            catch (Exception e) { }

            HttpClient httpClient = new HttpClient(handler);
            HttpContent content = null;
            try
            {
                content = new FormUrlEncodedContent(postData);
            }
            catch (Exception e) { }
            // Same hand-built fallback as in getIdpInfoAsync, used when FormUrlEncodedContent
            // throws.
            if (content == null) { 
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> map in postData)
                {
                    if (sb.Length > 0)
                    {
                        sb.Append("&");
                    }
                    sb.Append(WebUtility.UrlEncode(map.Key));
                    sb.Append("=");
                    sb.Append(WebUtility.UrlEncode(map.Value));
                }
                content = new StringContent(sb.ToString(), Encoding.UTF8, "application/x-www-form-urlencoded");
            }
            var httpResponseMessage = await httpClient.PostAsync(requestUrl, content);
            // Holds the cookies passed in plus any the server set for the account URI in its
            // reply.
            IEnumerable<Cookie> responseCookies = cookieContainer.GetCookies(new Uri(contextUri)).Cast<Cookie>();

            var result = new HttpResult()
            {
                StatusCode = httpResponseMessage.StatusCode,
                cookies = responseCookies,
                httpResponseMessage = httpResponseMessage,
                etc = ""
            };
            return result;
        }

        /// <summary>
        /// Uploads one file's bytes to uploadDirect under serverUri, with the same cookie and proxy
        /// handling as postDataAsync.
        /// </summary>
        public async static System.Threading.Tasks.Task<HttpResult> postMultiPart(byte[] fileBytes, String filename, IEnumerable<Cookie> cookies, String token)
        {
            string _serverUri = (HttpUtil.serverUri == null) ? "" : HttpUtil.serverUri;
            string contextUri = _serverUri.EndsWith("/") ? _serverUri + "brasaroCloudWeb/Account" : _serverUri + "/brasaroCloudWeb/Account";
            string uploadUrl = contextUri + "/uploadDirect";

            var content = new MultipartFormDataContent();
            // The file name serves as both the part name and the file name, and a null fileBytes
            // throws here before any request is made.
            content.Add(new ByteArrayContent(fileBytes, 0, fileBytes.Count()), filename, filename);

            if (token != null)
            {
                Dictionary<string, string> addParams = new Dictionary<string, string>();
                addParams.Add("securetoken", token);
                string json = JsonConvert.SerializeObject(addParams);
                // The token goes in as a separate unnamed JSON part, {"securetoken":token},
                // encoded as UTF-16.
                content.Add(new StringContent(json, Encoding.Unicode, "application/json"));
            }

            var cookieContainer = new CookieContainer();
            if (cookies != null)
            {
                foreach (var cookie in cookies)
                {
                    cookieContainer.SetCookies(new Uri(contextUri), cookie.Name + "=" + cookie.Value);
                }
            }
            var handler = new HttpClientHandler
            {
                CookieContainer = cookieContainer
            };
            try
            {
                setProxySetting(handler);
            }
            catch (Exception e) { }

            HttpClient httpClient = new HttpClient(handler);
            var httpResponseMessage = await httpClient.PostAsync(uploadUrl, content);
            IEnumerable<Cookie> responseCookies = cookieContainer.GetCookies(new Uri(contextUri)).Cast<Cookie>();

            // etc carries the uploaded byte count as text, for example "2048" for a 2048-byte
            // file.
            var result = new HttpResult()
            {
                StatusCode = httpResponseMessage.StatusCode,
                cookies = responseCookies,
                httpResponseMessage = httpResponseMessage,
                etc = Convert.ToString(fileBytes.Count())
            };
            return result;
        }



    }
}
