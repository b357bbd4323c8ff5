/*
 * Message handler that each request passes through before reaching the network. While the app is
 * offline, it returns a made-up 503 response instead of sending. When a request already carries an
 * Authorization header, it puts a stored access token in it and keeps the header's scheme. Each
 * send is numbered, timed and logged, and a transport exception becomes a 503 response. Any
 * unsuccessful result is reported to the app as a failed request.
 */
using System; using System.Diagnostics; using System.Net; using System.Net.Http; using System.Net.Http.Headers; using System.Threading; using System.Threading.Tasks; using Microsoft.Extensions.Logging; using Brivilor.Core; using Brivilor.Core.Services.Authentication;

namespace Brivilor.Common.Services.Http
{
    public class CustomHttpClientHandler : HttpClientHandler
    {
        private readonly Func<Task<string>> getToken;

        public CustomHttpClientHandler(Func<Task<string>> getToken = null)
        {
            // The token is read from preferences only when the user is signed in and the user
            // check returns Validated or NotEmailValited; otherwise null comes back, and the
            // caller's header stays as it was.
            this.getToken = new Func<Task<string>>(async () =>
            {
                if (App.Current.IsAuthenticated)
                {
                    UserCheck userCheck = await App.Current.CheckUser();
                    if (userCheck == UserCheck.Validated || userCheck == UserCheck.NotEmailValited)
                    {
                        return App.Current.PreferencesManager.GetValue<string>("AccessToken");
                    }

                    return null;
                }
                else
                {
                    return null;
                }
            });
        }

        /// <summary>
        /// Shared by all handler instances, so a "Starting request [n]" log line can be matched to
        /// its "Request [n] completed" line.
        /// </summary>
        private static int _reqIndex;

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (!App.Current.IsOnline)
            {
                App.Current.LogDebug($"Request canceled, app is not online[{DateTime.Now}] {request.Method.ToString().ToUpper()} {request.RequestUri}");
                App.Current.RaiseNetworkRequired();
                // This early return skips the failure notification at the end; only
                // RaiseNetworkRequired fires for offline requests.
                return new HttpResponseMessage
                {
                    ReasonPhrase = "Not connected",
                    StatusCode = HttpStatusCode.ServiceUnavailable,
                    RequestMessage = request,
                };
            }

            AuthenticationHeaderValue authHeader = request.Headers.Authorization;
            if (authHeader is not null)
            {
                string token = await this.getToken();

                if (token is not null)
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue(authHeader.Scheme, token);
                }
            }

            int myReqIndex = _reqIndex++;
            Stopwatch stopwatch = new Stopwatch();
            App.Current.LogDebug($"Starting request [{myReqIndex}][{DateTime.Now}] {request.Method.ToString().ToUpper()} {request.RequestUri}");
            stopwatch.Start();

            // Created before the try so the catch block has a response to fill in with the
            // exception message and a 503 status.
            HttpResponseMessage response = new HttpResponseMessage();
            try
            {
                response = await base.SendAsync(request, cancellationToken);
            }
            catch (Exception ex)
            {
                App.Current.LogError(ex, $"Error while executing request {request.Method.ToString().ToUpper()} {request.RequestUri}", LogLevel.Error);
                response.ReasonPhrase = ex.Message;
                response.StatusCode = HttpStatusCode.ServiceUnavailable;
                response.RequestMessage = request;
            }
            finally
            {
                stopwatch.Stop();
                App.Current.LogDebug($"Request [{myReqIndex}][{DateTime.Now}] completed in {stopwatch.Elapsed}, status {response?.StatusCode.ToString() ?? "-1"}");
            }

            if (response?.IsSuccessStatusCode != true)
            {
                App.Current.RaiseNetworkRequestFailed(request, response);
            }

            return response;
        }
    }
}
