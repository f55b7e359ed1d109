/*
 * Supplies Zoom sign-in data to the host: OAuth parameters for the code exchange, a user profile
 * and checked login credentials fetched through a short-lived ZoomClient, and a single soft-device
 * profile. The profile and credentials methods each hand an inner function to
 * OAuthFlow.ExecuteWithOAuthTokenFromPreferences, together with the parameters from GetOAuthParams
 * and the provider id. That function receives the access token and calls the API with it. Password
 * changes are not supported.
 */
using System.Net;
using System.Threading.Tasks;
using Device.Zoom.Client;
using Device.Zoom.Client.DTO;
using UC.Common;
using UC.Common.Core;
using UC.Common.Device;
using UC.Common.Exceptions;
using UC.Common.Extensions;
using UC.Common.OAuth;
using static System.String;

namespace Device.Zoom
{
    public class ZoomProvider : ICredentialsProvider, IProvider, IProfileProvider
    {
        public const string Tag = "Zoom";

        public string Id => ZoomConstants.PluginId;

        public static OAuthParams GetOAuthParams()
        {
            var oauthParams = OAuthParams.FromBranding();
            // The token exchange sends grant type, authorization code and redirect URI as body
            // parameters, and it authenticates the app with an HTTP Basic header: the client id
            // and secret, joined by the colon constant and Base64-encoded.
            oauthParams.CustomExchangeTokenParameters = code => new()
            {
                {ZoomConstants.GrantType, oauthParams.GrantType},
                {ZoomConstants.Code, code},
                {ZoomConstants.RedirectUri, oauthParams.RedirectUri}
            };
            oauthParams.CustomExchangeHeaders = new()
            {
                {ZoomConstants.Authorization, ZoomConstants.BasicPrefix + (oauthParams.ClientId + ZoomConstants.Colon + oauthParams.ClientSecret).ToBase64()}
            };
            return oauthParams;
        }

        public Task<UserProfile> GetUserProfile(LoginCredentials credentials)
        {
            async Task<UserProfile> Func(AccessToken token)
            {
                // The client is built from the token passed to this callback and gets no refresher.
                using var client = new ZoomClient(token, null, ZoomConstants.ApiUrl);
                var user = await client.GetUser();
                var phoneSettings = await client.GetPhoneUserSettings();
                // The external number comes from the outbound caller number. When that is null or
                // empty, it falls back to ZoomConstants.Plus followed by the country's calling
                // code.
                var tel = phoneSettings.OutboundCaller.Number;
                if (tel.IsNullOrEmpty()) tel = ZoomConstants.Plus + phoneSettings.Country.CountryCode;

                // String.Join treats a null first or last name as empty, so a missing part leaves
                // the separator next to the other part.
                return new UserProfile
                {
                    UserId = user.AccountId,
                    Department = user.Dept,
                    ExternalTel = tel,
                    InternalTel = phoneSettings.ExtensionNumber,
                    Name = Join(ZoomConstants.Whitespace, user.FirstName, user.LastName),
                    Email = user.Email
                };
            }

            return OAuthFlow.ExecuteWithOAuthTokenFromPreferences(Func, GetOAuthParams(), ZoomConstants.ProviderId);
        }

        public Task<DeviceProfile[]> GetDeviceProfiles(LoginCredentials creds)
        {
            // No API call is made here: the one returned profile copies the incoming credentials
            // and is marked as a Zoom soft device.
            return Task.FromResult(new [] { new DeviceProfile(ZoomConstants.ProviderId)
            {
                Username = creds.Username,
                Server = creds.Server,
                AccessToken = creds.AccessToken,
                Password = creds.Password,
                DeviceClass = DeviceClass.ISoftDevice,
                DeviceType = DeviceType.Zoom
            }});
        }

        public Task ChangePassword(LoginCredentials creds, string oldPassword, string newPassword)
        {
            // Always throws, whatever the arguments.
            throw new System.NotSupportedException();
        }

        public Task<LoginCredentials> ProvideCredentials(LoginCredentials creds, string providerId, bool auto)
        {
            async Task<LoginCredentials> Func(AccessToken token)
            {
                using var client = new ZoomClient(token, null, ZoomConstants.ApiUrl);
                var user = await client.GetUser();
                // Any failure reading phone settings, whatever its cause, is replaced by a
                // user-friendly phone-number-not-found error, so this method fails for accounts
                // the phone API rejects. A failure in GetUser above propagates unchanged.
                try
                {
                    await client.GetPhoneUserSettings();
                }
                catch
                {
                    throw new UserFriendlyException(ZoomConstants.ZoomPhoneNumberNotFound);
                }

                // The result takes the Zoom email as the username and carries the token used for
                // these calls, so later device profiles built from it hold that token.
                var result = (LoginCredentials)creds.Clone();
                result.Username = user.Email;
                result.AccessToken = token;
                return result;
            }

            return OAuthFlow.ExecuteWithOAuthTokenFromPreferences(Func, GetOAuthParams(), ZoomConstants.ProviderId);
        }
    }
}
