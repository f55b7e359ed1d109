/*
 * Tests ZoomProvider's sign-in and profile calls against the in-process cloud. They cover the
 * client's Basic header at the code exchange, the credentials it returns, and refusal of a user
 * with no Zoom Phone. They also cover the user and device profiles built from the flow's saved
 * token.
 */
using System.Linq;
using System.Threading.Tasks;
using UC.Common;
using UC.Common.Branding;
using UC.Common.Exceptions;
using UC.Common.OAuth;
using Xunit;

namespace Device.Zoom.Tests
{
    public class ProviderTests : CloudTest
    {
        [Fact]
        public async Task SignInExchangesTheCodeWithTheClientsBasicHeader()
        {
            // The cloud now expects another secret than the branding supplies. The token endpoint
            // answers 401 invalid_client, and the flow throws that body inside a
            // UserFriendlyException.
            await StartCloud(data => data["oauth"]["client_secret"] = "another-secret");

            var ex = await Assert.ThrowsAsync<UserFriendlyException>(() => SignIn("alice-code"));

            Assert.Contains("invalid_client", ex.Message);
        }

        [Fact]
        public async Task SignInReturnsACloneWithTheEmailAndTheNewToken()
        {
            var creds = new LoginCredentials { Username = "typed", Password = "secret" };

            var result = await SignIn("alice-code", creds);

            Assert.Equal(("alice@example.com", "secret"), (result.Username, result.Password));
            Assert.Same(OAuthFlow.Preferences[BrandingKeys.PrefZoomConfigPath], result.AccessToken);
            // The caller's credentials are left untouched: the email and token go only into the
            // clone.
            Assert.Equal(("typed", null), (creds.Username, creds.AccessToken));
        }

        [Fact]
        public async Task SignInWithoutZoomPhoneIsRefusedReadably()
        {
            // Carol's user has no phone entry, so the phone lookup during sign-in finds nothing.
            var ex = await Assert.ThrowsAsync<UserFriendlyException>(() => SignIn("carol-code"));

            Assert.Equal(ZoomConstants.ZoomPhoneNumberNotFound, ex.Message);
        }

        [Fact]
        public async Task UserProfileJoinsUserAndPhoneSettingsWithTheFlowsToken()
        {
            var provider = new ZoomProvider();
            var aliceCreds = await SignIn("alice-code");
            // The flow has since refreshed the token: the one in the credentials is revoked.
            await OAuthFlow.RefreshTokenFromPreferences(ZoomProvider.GetOAuthParams(), ZoomConstants.ProviderId);

            // Succeeding with revoked credentials shows the profile uses the token saved in the
            // flow, not the one in aliceCreds.
            var alice = await provider.GetUserProfile(aliceCreds);
            // Without clearing, Bob's sign-in would reuse Alice's saved pair instead of exchanging
            // bob-code.
            OAuthFlow.Preferences.Clear();
            var bob = await provider.GetUserProfile(await SignIn("bob-code"));

            Assert.Equal(("acc-1", "Sales", "+14155550101", "101", "Alice Archer", "alice@example.com"),
                (alice.UserId, alice.Department, alice.ExternalTel, alice.InternalTel, alice.Name, alice.Email));
            // Bob has no outbound caller number: the country code stands in.
            Assert.Equal(("+44", "102"), (bob.ExternalTel, bob.InternalTel));
        }

        [Fact]
        public async Task DeviceProfileIsOneSoftZoomDeviceWithTheCredentials()
        {
            var creds = await SignIn("alice-code", new LoginCredentials { Server = "zoom", Password = "secret" });

            // Single also asserts that exactly one device profile is returned.
            var profile = (await new ZoomProvider().GetDeviceProfiles(creds)).Single();

            Assert.Equal((ZoomConstants.ProviderId, DeviceClass.ISoftDevice, DeviceType.Zoom), (profile.Id, profile.DeviceClass, profile.DeviceType));
            Assert.Equal((creds.Username, creds.Server, creds.Password), (profile.Username, profile.Server, profile.Password));
            Assert.Same(creds.AccessToken, profile.AccessToken);
        }
    }
}
