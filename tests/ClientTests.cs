/*
 * Tests ZoomClient directly against the ZoomCloud that CloudTest starts, using a bearer token the
 * sample data already holds. Also tests a device that recovers after the OAuth flow has rotated
 * away the token it was loaded with.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Device.Zoom.Client;
using UC.Common.Core;
using UC.Common.Device;
using UC.Common.Device.Features;
using UC.Common.OAuth;
using Xunit;

namespace Device.Zoom.Tests
{
    public class ClientTests : CloudTest
    {
        [Fact]
        public async Task CallsReadTheirZoomPaths()
        {
            // The null refresher means a 401 is not retried.
            using var client = new ZoomClient(new AccessToken("alice-token"), null, ZoomConstants.ApiUrl);

            Assert.Equal(new[] { "alice@example.com", "bob@example.com", "carol@example.com" },
                (await client.GetUsers()).Users.Select(u => u.Email));
            Assert.Equal("Baker", (await client.GetUser("u-bob")).LastName);
            var settings = await client.GetUserSettings();
            Assert.True(settings.ScheduleMeeting.HostVideo && settings.InMeeting.Chat && settings.Recording.LocalRecording);
            Assert.Equal("US", settings.Profile.RecordingStorageLocation.Value);
            // The cloud's Find matches a user id or an email, so both forms of lookup reach Bob's
            // phone entry.
            Assert.Equal(("p-bob", "102"), ((await client.GetPhoneUser("bob@example.com")).PhoneUserId, (await client.GetPhoneUser("u-bob")).ExtensionNumber));
        }

        [Fact]
        public async Task RejectedTokenThrowsWithoutRefresherAndAfterOneRefresh()
        {
            var refreshes = 0;
            using var plain = new ZoomClient(new AccessToken("stale"), null, ZoomConstants.ApiUrl);
            // Each refresh returns another token the cloud does not know, so the retry is refused
            // too. A count of one shows the client refreshes once and then rethrows.
            using var refreshing = new ZoomClient(new AccessToken("stale"), _ => Task.FromResult(new AccessToken($"stale-{++refreshes}")), ZoomConstants.ApiUrl);

            var ex = await Assert.ThrowsAsync<HttpRequestException>(() => plain.GetUser());
            Assert.Equal(HttpStatusCode.Unauthorized, ex.StatusCode);
            await Assert.ThrowsAsync<HttpRequestException>(() => refreshing.GetUser());
            Assert.Equal(1, refreshes);
        }

        [Fact]
        public async Task DeviceRefreshesARotatedTokenAndRetries()
        {
            var creds = await SignIn("alice-code");
            var (device, _) = await LoadDevice(creds.AccessToken.Value);
            // Another refresh of the saved pair rotates away the token the device holds.
            var rotated = await OAuthFlow.RefreshTokenFromPreferences(ZoomProvider.GetOAuthParams(), ZoomConstants.ProviderId);

            // The cloud removed the device's pair when `rotated` was issued, so this call first
            // gets a 401. The device must refresh through the flow and retry for the two peers to
            // arrive.
            var peers = await ((IPeerFeature)device.GetFeature(FeatureType.Peer)).FetchPeers();

            Assert.Equal(2, peers.Length);
            // A different saved object than `rotated` shows the device's refresh saved a new pair
            // of its own.
            Assert.NotSame(rotated, OAuthFlow.Preferences[ZoomConstants.ProviderId]);
            await device.Unload();
        }
    }
}
