// Stand-in for the host's UC.Common library: HTTP clients, their logging handler and GET helper.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UC.Common.Networking
{
    public class HttpClientFactory
    {
        public static HttpClientFactory Default { get; } = new();

        /// <summary>
        /// The wrapper, where given, builds the client's handler around the platform's one.
        /// </summary>
        public HttpClient CreateHttpClient(Func<HttpClientHandler, HttpMessageHandler> wrap = null)
        {
            var handler = new HttpClientHandler();
            return new HttpClient(wrap == null ? handler : wrap(handler));
        }
    }

    /// <summary>
    /// Writes each request line out, and each answer's status in.
    /// </summary>
    public class HttpClientLoggingHandler2 : DelegatingHandler
    {
        private readonly Action<string> _logOut;
        private readonly Action<string> _logIn;

        public HttpClientLoggingHandler2(HttpMessageHandler inner, Action<string> logOut, Action<string> logIn) : base(inner)
        {
            _logOut = logOut;
            _logIn = logIn;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            _logOut($"{request.Method} {request.RequestUri}");
            var response = await base.SendAsync(request, cancellationToken);
            _logIn($"{(int)response.StatusCode} {request.RequestUri}");
            return response;
        }
    }

    public static class HttpClientExtensions
    {
        /// <summary>
        /// A status other than success throws with that status; the body is read as JSON.
        /// </summary>
        public static async Task<T> GetForResultAs<T>(this HttpClient client, string url, Dictionary<string, string> headers)
        {
            using var request = new HttpRequestMessage(HttpMethod.Get, url);
            foreach (var (name, value) in headers)
                request.Headers.TryAddWithoutValidation(name, value);
            using var response = await client.SendAsync(request);
            var body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"GET {url}: {(int)response.StatusCode} {body}", null, response.StatusCode);
            return JsonConvert.DeserializeObject<T>(body);
        }
    }
}
