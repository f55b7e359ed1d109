/*
 * Tests ZoomDevice against the in-process cloud. It covers load and unload with their hook states,
 * refusal and refresh of the load token, and Zoom Phone call hand-off. It also covers phone events
 * arriving over the websocket, and the peer and call-history features. The number of sockets an
 * event reached, as PostEvent answers, shows whether the device holds one open socket.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using UC.Common.Device;
using UC.Common.Device.Features;
using UC.Common.Dialing;
using UC.Common.Platform;
using Xunit;

namespace Device.Zoom.Tests
{
    public class DeviceTests : CloudTest
    {
        [Fact]
        public async Task LoadConnectsOnceAndUnloadClosesTheSocket()
        {
            var (device, states) = await LoadDevice("alice-token");
            await device.KeepAlive();

            // A single Connected entry shows the load connected once, with no Error or retry in
            // between.
            Assert.Equal(new[] { HookState.Connected }, states);
            Assert.Equal(("101", "Alice Archer", "+14155550101"),
                (device.OwnerContactInt.Info.Tel, device.OwnerContactInt.Info.DisplayName, device.OwnerContactExt.Info.Tel));
            // One socket reached means the device opened exactly one websocket.
            Assert.Equal(1, await PostEvent(ZoomConstants.PresenceStatusUpdated, "{}"));

            await device.Unload();

            Assert.Equal(HookState.Unloaded, states.Last());
            // Zero shows unload closed the socket and the cloud dropped it from its list.
            Assert.Equal(0, await PostEvent(ZoomConstants.PresenceStatusUpdated, "{}"));
        }

        [Fact]
        public async Task RejectedTokenReportsErrorAndOpensNoSocket()
        {
            // The cloud knows no such token and no sign-in has saved a pair. Loading ends in
            // Error, opens no socket, and leaves the features throwing.
            var (device, states) = await LoadDevice("expired-token");

            Assert.Equal(new[] { HookState.Error }, states);
            Assert.Equal(0, await PostEvent(ZoomConstants.PresenceStatusUpdated, "{}"));
            await Assert.ThrowsAsync<InvalidOperationException>(
                ((IPeerFeature)device.GetFeature(FeatureType.Peer)).FetchPeers);
            await Assert.ThrowsAsync<InvalidOperationException>(
                ((ICallHistoryFeature)device.GetFeature(FeatureType.CallHistory)).FetchCallHistory);
        }

        [Fact]
        public async Task ExpiredTokenIsRefreshedBeforeTheSocketOpens()
        {
            // Signing in saves a pair in the flow, which the device can refresh when the cloud
            // refuses its load token.
            await SignIn("alice-code");

            var (device, states) = await LoadDevice("expired-token");

            Assert.Equal(new[] { HookState.Connected }, states);
            Assert.Equal(1, await PostEvent(ZoomConstants.PresenceStatusUpdated, "{}"));
            await device.Unload();
        }

        [Fact]
        public async Task MakeCallOpensTheZoomPhoneCallUrl()
        {
            // The device is never loaded: MakeCall only hands the number to Zoom Phone by URL and
            // tracks no call.
            var telephony = (ITelephonyFeature)new ZoomDevice().GetFeature(FeatureType.Telephony);

            var call = await telephony.MakeCall(new PreparedNumber("+442071230102"));

            Assert.Null(call);
            Assert.Equal("zoomphonecall://+442071230102", Platform.Current.LastOpenedUrl);
            Assert.Empty(telephony.CallHub.Calls);
        }

        /// <summary>
        /// With the default payload, a callee event makes the owner (101) the called party, so the
        /// call is inbound with the caller's extension and the callee's phone number. A caller
        /// event makes it outbound with the caller's phone number and the callee's extension.
        /// </summary>
        [Theory]
        [InlineData("phone.callee_ringing", "phone.callee_answered", "phone.callee_ended", CallDirection.Inbound, "102", "+14155550101")]
        [InlineData("phone.caller_ringing", "phone.caller_connected", "phone.caller_ended", CallDirection.Outbound, "+442071230102", "101")]
        public async Task PhoneEventsAddChangeAndRemoveACall(string ringing, string connected, string ended,
            CallDirection direction, string callerTel, string calledTel)
        {
            var (device, _) = await LoadDevice("alice-token");
            var hub = ((ITelephonyFeature)device.GetFeature(FeatureType.Telephony)).CallHub;

            await PostEvent(ringing);
            // Events arrive asynchronously over the socket, so the test polls instead of asserting
            // at once.
            await Until(() => hub.Calls.Length == 1);
            var call = hub.Calls.Single();
            Assert.Equal((direction, CallState.Dialing, callerTel, calledTel),
                (call.Direction, call.State, call.Caller.Info.Tel, call.Called.Info.Tel));

            // None of these touches the call, and the socket goes on delivering after each.
            await PostEvent("phone.unknown_event");
            await PostEvent(ZoomConstants.PresenceStatusUpdated, """{"id": "u-bob", "presence_status": "Away"}""");
            await PostEvent(ZoomConstants.CallHistoryUpdated, """{"user_id": "u-alice", "call_logs": [{"id": "log-9", "duration": 3}]}""");
            await PostEvent(connected);
            await Until(() => call.State == CallState.Connected);
            // A connected call offers exactly hangup and hold.
            Assert.Equal(CallAction.Hangup | CallAction.Hold, call.Actions);

            await PostEvent(ended);
            await Until(() => hub.Calls.Length == 0);
            await device.Unload();
        }

        [Fact]
        public async Task FetchPeersListsThePhoneUsers()
        {
            var (device, _) = await LoadDevice("alice-token");

            var peers = await ((IPeerFeature)device.GetFeature(FeatureType.Peer)).FetchPeers();

            // Carol, listed by GetUsers, is missing here because the cloud lists only users with a
            // phone entry.
            Assert.Equal(new[] { ("u-alice", "101", "Alice Archer", "alice@example.com"), ("u-bob", "102", "Bob Baker", "bob@example.com") },
                peers.Select(p => (p.Id, p.Contact.Info.Tel, p.Contact.Info.DisplayName, p.Email)));
            await device.Unload();
        }

        [Fact]
        public async Task FetchCallHistoryReadsMyCallLogs()
        {
            var (device, _) = await LoadDevice("alice-token");

            var items = await ((ICallHistoryFeature)device.GetFeature(FeatureType.CallHistory)).FetchCallHistory();

            Assert.Equal(new[]
                {
                    ("log-a1", "101", "+442071230102", CallDirection.Outbound, new DateTime(2026, 12, 1, 9, 30, 0), true, TimeSpan.FromSeconds(125)),
                    ("log-a2", "+12125550199", "101", CallDirection.Inbound, new DateTime(2026, 12, 2, 13, 5, 0), false, TimeSpan.Zero)
                },
                items.Select(i => (i.Id, i.CallerContact.Info.Tel, i.CalledContact.Info.Tel, i.Direction, i.StartTimeUtc, i.IsAnswered, i.Duration)));
            // DateTime equality ignores Kind, so the tuple check above cannot tell UTC from local
            // times.
            Assert.All(items, i => Assert.Equal(DateTimeKind.Utc, i.StartTimeUtc.Kind));
            await device.Unload();
        }
    }
}
