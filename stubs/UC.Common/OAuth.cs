// Stand-in for the host's UC.Common library: OAuth parameters and the token flow, with tokens
// saved in a preferences store by path. No browser here: the host's part hands the authorization
// code over in place of the browser's redirect.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using UC.Common.Branding;
using UC.Common.Core;
using UC.Common.Exceptions;

namespace UC.Common.OAuth
{
    public class OAuthParams
    {
        public string ClientId { get; set; }
        public string ClientSecret { get; set; }
        public string TokenUrl { get; set; }
        public string RedirectUri { get; set; }
        public string GrantType { get; set; } = "authorization_code";

        /// <summary>
        /// The form fields of the code exchange, made from the authorization code.
        /// </summary>
        public Func<string, Dictionary<string, string>> CustomExchangeTokenParameters { get; set; }

        /// <summary>
        /// Headers sent with the code exchange and with every refresh.
        /// </summary>
        public Dictionary<string, string> CustomExchangeHeaders { get; set; } = new();

        public static OAuthParams FromBranding() => new()
        {
            ClientId = Branding.Branding.Current.GetString(BrandingKeys.ZoomClientId),
            ClientSecret = Branding.Branding.Current.GetString(BrandingKeys.ZoomClientSecret),
            TokenUrl = Branding.Branding.Current.GetString(BrandingKeys.ZoomTokenUrl),
            RedirectUri = Branding.Branding.Current.GetString(BrandingKeys.ZoomRedirectUri),
        };
    }

    public static class OAuthFlow
    {
        /// <summary>
        /// The authorization code the sign-in page would redirect with.
        /// </summary>
        public static string AuthorizationCode { get; set; }

        /// <summary>
        /// The preferences store: the saved token pair of each path.
        /// </summary>
        public static ConcurrentDictionary<string, AccessToken> Preferences { get; } = new();

        /// <summary>
        /// With no token saved at the path, the authorization code is exchanged first and the
        /// answer saved.
        /// </summary>
        public static async Task<T> ExecuteWithOAuthTokenFromPreferences<T>(Func<AccessToken, Task<T>> func,
            OAuthParams oauthParams, string path)
        {
            if (!Preferences.TryGetValue(path, out var token))
                token = await RequestToken(oauthParams, oauthParams.CustomExchangeTokenParameters(AuthorizationCode), path);
            return await func(token);
        }

        public static Task<AccessToken> RefreshTokenFromPreferences(OAuthParams oauthParams, string path)
            => Preferences.TryGetValue(path, out var saved)
                ? RequestToken(oauthParams, new() { { "grant_type", "refresh_token" }, { "refresh_token", saved.RefreshToken } }, path)
                : throw new InvalidOperationException("No token saved at " + path);

        private static async Task<AccessToken> RequestToken(OAuthParams oauthParams, Dictionary<string, string> form, string path)
        {
            using var client = new HttpClient();
            using var request = new HttpRequestMessage(HttpMethod.Post, oauthParams.TokenUrl)
            {
                Content = new FormUrlEncodedContent(form)
            };
            foreach (var (name, value) in oauthParams.CustomExchangeHeaders)
                request.Headers.TryAddWithoutValidation(name, value);
            using var response = await client.SendAsync(request);
            var body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new UserFriendlyException($"The token request was refused ({(int)response.StatusCode}): {body}");
            return Preferences[path] = JsonConvert.DeserializeObject<AccessToken>(body);
        }
    }
}
