/*
 * Wraps authenticated GET requests to the REST API. Each public method builds a URL from BaseUrl,
 * a ZoomConstants path segment and, for per-user calls, the user string. It passes that URL with a
 * bearer Authorization header to GetForResultAs, which returns the response deserialized as the
 * named DTO. ExecuteWithAccessToken supplies the token string to each request lambda, working from
 * the state held in _accessToken and the optional refresher. Dispose releases the HttpClient only
 * when this instance created it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Device.Zoom.Client.DTO;
using Newtonsoft.Json;
using UC.Common;
using UC.Common.Core;
using UC.Common.Extensions;
using UC.Common.Misc;
using UC.Common.Networking;
using UC.Common.OAuth;
using UC.Common.Utils;

namespace Device.Zoom.Client
{
    public partial class ZoomClient : IDisposable
    {
        private readonly HttpClient _client;
        /// <summary>
        /// True only when no HttpClient was passed in, so Dispose releases a client this instance
        /// created and leaves a caller-supplied one usable after this object is gone.
        /// </summary>
        private readonly bool _disposeClient;
        private readonly AsyncLocked<AccessToken> _accessToken;
        private readonly RefreshTokenDelegate _tokenRefresh;
        private readonly string _baseUrl;

        public ZoomClient(AccessToken accessToken, RefreshTokenDelegate tokenRefresher = null,
            string baseUrl = "https://api.zoom.us/v2", HttpClient httpClient = null)
        {
            _baseUrl = baseUrl;
            _tokenRefresh = tokenRefresher;
            // With no client given, one is taken from the shared factory, and this instance then
            // owns it.
            _client = httpClient ?? HttpClientFactory.Default.CreateHttpClient();
            _disposeClient = httpClient == null;
            _accessToken = new AsyncLocked<AccessToken>(accessToken);
        }

        public RefreshTokenDelegate TokenRefresher => _tokenRefresh;

        public string BaseUrl => _baseUrl;

        /// <summary>
        /// Builds a fresh one-entry header dictionary per request, whose value is the bearer prefix
        /// followed by the raw token string.
        /// </summary>
        private static Dictionary<string, string> GetAuthorizationHeader(string token) => 
            DictionaryUtils.CreateStringDictionaryAndAdd(ZoomConstants.Authorization, ZoomConstants.BearerPrefix + token);

        public Task<UsersDto> GetUsers() => ExecuteWithAccessToken(async token =>
            await _client.GetForResultAs<UsersDto>(BaseUrl + ZoomConstants.GetUsers, GetAuthorizationHeader(token)));

        public Task<PhoneUsersDto> GetPhoneUsers() => ExecuteWithAccessToken(async token =>
            await _client.GetForResultAs<PhoneUsersDto>(BaseUrl + ZoomConstants.PhoneUsers, GetAuthorizationHeader(token)));

        /// <summary>
        /// The user argument defaults to "me" and is inserted unescaped between the phone-user path
        /// and the call-logs suffix, e.g. user "abc" yields BaseUrl + PhoneUser + "abc" + CallLogs,
        /// so any slash or query character in it changes the requested path.
        /// </summary>
        public Task<CallLogsDto> GetUserCallLogs(string user = "me") => ExecuteWithAccessToken(async token =>
            await _client.GetForResultAs<CallLogsDto>(BaseUrl + ZoomConstants.PhoneUser + user + ZoomConstants.CallLogs,
                GetAuthorizationHeader(token)));

        /// <summary>
        /// Same URL pattern on the general users path: the user string directly follows the Users
        /// segment, and the settings call below adds the Settings suffix after it.
        /// </summary>
        public Task<UserDto> GetUser(string user = "me") => ExecuteWithAccessToken(async token =>
            await _client.GetForResultAs<UserDto>(BaseUrl + ZoomConstants.Users + user, GetAuthorizationHeader(token)));

        public Task<PhoneUserDto> GetPhoneUser(string user = "me") => ExecuteWithAccessToken(async token =>
            await _client.GetForResultAs<PhoneUserDto>(BaseUrl + ZoomConstants.PhoneUser + user, GetAuthorizationHeader(token)));

        public Task<UserSettingsDto> GetUserSettings(string user = "me") => ExecuteWithAccessToken(async token =>
            await _client.GetForResultAs<UserSettingsDto>(BaseUrl + ZoomConstants.Users + user + ZoomConstants.Settings, 
                GetAuthorizationHeader(token)));

        /// <summary>
        /// All requests go through ExecuteWithAccessToken, which supplies the current token string
        /// as token.
        /// </summary>
        public Task<PhoneUserSettingsDto> GetPhoneUserSettings(string user = "me") => ExecuteWithAccessToken(async token =>
            await _client.GetForResultAs<PhoneUserSettingsDto>(BaseUrl + ZoomConstants.PhoneUser + user + ZoomConstants.Settings, 
                GetAuthorizationHeader(token)));

        public void Dispose()
        {
            if (_disposeClient) _client?.Dispose();
        }
    }
}
