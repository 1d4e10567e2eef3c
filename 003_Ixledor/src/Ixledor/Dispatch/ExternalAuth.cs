/*
 * Two HTTP handlers take the browser redirect that ends a Facebook or Twitter authorization, read
 * the query-string parameters each service sends back, and pass them to a library method that
 * exchanges them for an access token. Both handlers then return a short HTML page whose message
 * depends on whether that exchange returned true. Failures anywhere in the handling become an HTTP
 * 500. The handlers share no state, so each request is handled on its own.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace Ixledor.Dispatch
{
    public class FacebookAuthHandler : Ixledor.Plugin.Comms.ICommsHandler
    {
        public FacebookAuthHandler()
        {
        }

        public void HttpRequest(HttpListenerRequest request, HttpListenerResponse response)
        {
            try
            {
                var Url = request.Url;

                var queryPart = HttpUtility.ParseQueryString(Url.Query);
                // Facebook sends the authorization code in the "code" parameter; if it is absent
                // the collection returns null, and that null is passed on unchanged.
                string code = queryPart["code"];

                // The token exchange happens inside this library call; its boolean result only
                // chooses which of the two messages the page shows.
                var retval = Ixledor.Library.FacebookUpdate.GetAccessToken(code);

                response.ContentType = "text/html";

                var sb = new StringBuilder();
                if (retval)
                {
                    sb.AppendLine("<h4>Service successfully linked.</h4>");

                    sb.AppendLine("<p>You can close this window.</p>");
                }
                else
                {
                    sb.AppendLine("<h4 style=\"color:red\">Warning, unable to link service.</h4>");

                    sb.AppendLine("<p>If you need assistance with this step, please contact support for help.</p>");
                }
                sb.AppendLine("</body></html>");

                // Disposing the writer flushes the UTF-8 text and closes the response output
                // stream, which ends the response body.
                using (StreamWriter writer = new StreamWriter(response.OutputStream, Encoding.UTF8))
                {
                    writer.Write(sb.ToString());
                }

                response.StatusCode = 200;
            }
            catch (Exception ex)
            {
                // An exception from parsing, the token exchange or writing becomes a 500, and the
                // status description carries the exception message.
                response.StatusCode = 500;
                response.StatusDescription = ex.Message;
            }
        }

        public string Name
        {
            // Fixed identifier reported through the handler interface.
            get { return "FacebookAuth"; }
        }

        public string Description
        {
            get { return "Acquires Authorization tokens from Facebook"; }
        }
    }

    public class TwitterAuthHandler : Ixledor.Plugin.Comms.ICommsHandler
    {
        public TwitterAuthHandler()
        {
        }

        public void HttpRequest(HttpListenerRequest request, HttpListenerResponse response)
        {
            try
            {
                var Url = request.Url;

                var queryPart = HttpUtility.ParseQueryString(Url.Query);
                string oauth_token = queryPart["oauth_token"];
                // Twitter's OAuth 1.0a callback returns both the request token and the verifier,
                // and the exchange needs them together.
                string oauth_verifier = queryPart["oauth_verifier"];

                var retval = Ixledor.Library.TwitterUpdate.GetAccessToken(oauth_token, oauth_verifier);

                response.ContentType = "text/html";

                var sb = new StringBuilder();
                if (retval)
                {
                    sb.AppendLine("<h4>Service successfully linked.</h4>");

                    sb.AppendLine("<p>You can close this window.</p>");
                }
                else
                {
                    sb.AppendLine("<h4 style=\"color:red\">Warning, unable to link service.</h4>");

                    sb.AppendLine("<p>If you need assistance with this step, please contact support for help.</p>");
                }
                sb.AppendLine("</body></html>");

                using (StreamWriter writer = new StreamWriter(response.OutputStream, Encoding.UTF8))
                {
                    writer.Write(sb.ToString());
                }

                response.StatusCode = 200;
            }
            catch (Exception ex)
            {
                // Same failure handling as the Facebook handler.
                response.StatusCode = 500;
                response.StatusDescription = ex.Message;
            }
        }

        public string Name
        {
            get { return "TwitterAuth"; }
        }

        public string Description
        {
            get { return "Acquires Authorization tokens from Twitter"; }
        }
    }
}
