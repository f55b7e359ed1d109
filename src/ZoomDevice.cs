/*
 * Connects a Zoom account to the device framework by keeping a REST client and a websocket client
 * alive and turning their data into calls, peers and call history. Each keep-alive tick runs
 * CheckState, which builds both clients under the AsyncLocked state only when no state is held,
 * checks the token with a REST call, opens the socket and stores the pair. A failure tears the
 * state down through HookMonitor and rethrows. Socket messages go to OnWsMessage, which routes
 * phone events to the telephony feature and user events to the peer feature. Peer and history
 * fetches read the stored REST client under a reader lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Threading.Tasks;
using Device.Zoom.Client;
using Device.Zoom.Client.DTO;
using Device.Zoom.Client.WsDTO;
using UC.Common;
using UC.Common.Branding;
using UC.Common.Contacts;
using UC.Common.Core;
using UC.Common.Device;
using UC.Common.Device.Features;
using UC.Common.Dialing;
using UC.Common.Extensions;
using UC.Common.Logging;
using UC.Common.Misc;
using UC.Common.Networking;
using UC.Common.OAuth;
using UC.Common.Platform;

namespace Device.Zoom
{
    [DeviceDescription("Zoom", DeviceType = DeviceType.Zoom)]
    public class ZoomDevice : DeviceBase
    {
        /// <summary>
        /// Holds the REST and websocket clients of one connection so they are stored, dropped and
        /// disposed together; either may be null, and Drop and Dispose skip a null one.
        /// </summary>
        private class ZoomHookState : IDisposable
        {
            private readonly ZoomClient _zoomApiClient;
            private readonly ZoomWsClient _zoomWsClient;

            public ZoomClient ZoomApiClient => _zoomApiClient;
            public ZoomWsClient ZoomWsClient => _zoomWsClient;

            public ZoomHookState(ZoomClient zoomApiClient, ZoomWsClient zoomWsClient)
            {
                _zoomApiClient = zoomApiClient;
                _zoomWsClient = zoomWsClient;
            }

            /// <summary>
            /// Only the socket is disconnected here; the REST client has no disconnect step and is
            /// just disposed.
            /// </summary>
            public Task Drop()
                => ZoomWsClient?.Disconnect() ?? Task.CompletedTask;

            public void Dispose()
            {
                ZoomApiClient?.Dispose();
                ZoomWsClient?.Dispose();
            }
        }

        /// <summary>
        /// Holds the current connection, with null meaning not connected. CheckState fills it and
        /// HookMonitor clears it, both through the lock's update methods, while the features only
        /// read it through a reader lock.
        /// </summary>
        private readonly AsyncLocked<ZoomHookState> _state = new AsyncLocked<ZoomHookState>();

        /// <summary>
        /// Static, so the branding string is read once on first use and shared by every ZoomDevice;
        /// each websocket client is given this value.
        /// </summary>
        private static readonly Lazy<string> _zoomEventSuffix =
            new Lazy<string>(() => Branding.Current.GetString(BrandingKeys.ZoomEventSuffix));

        private readonly TelephonyFeature _telephonyFeature;
        private readonly PeerFeature _peerFeature;
        private readonly CallHistoryFeature _callHistoryFeature;

        private AsyncLocked<ZoomHookState> State => _state;

        private static Lazy<string> ZoomEventSuffix => _zoomEventSuffix;

        /// <summary>
        /// The features are built once here and live as long as the device; GetFeature hands out
        /// these same instances.
        /// </summary>
        public ZoomDevice() : base(DeviceType.Zoom)
        {
            _telephonyFeature = new TelephonyFeature(this);
            _peerFeature = new PeerFeature(this);
            _callHistoryFeature = new CallHistoryFeature(this);
        }

        /// <summary>
        /// CheckState yields true only when it has just built a new connection and false when one
        /// is already held, so ReadyState(true, Connected) is raised once per connect rather than
        /// on every tick. On any failure the state is torn down and marked Error, and the exception
        /// still propagates.
        /// </summary>
        protected override async Task KeepAliveProc(KeepAliveState arg)
        {
            try
            {
                var connected = await CheckState();

                if (connected)
                {
                    ReadyState(true, HookState.Connected);
                }
            }
            catch (Exception)
            {
                await HookMonitor(HookState.Error);

                throw;
            }
        }

        /// <summary>
        /// Loading opens nothing and returns no data; the connection is first made by a keep-alive
        /// tick through CheckState.
        /// </summary>
        protected override Task<object> InnerLoad(DeviceLoadInfo cfg)
        {
            return Task.FromResult((object) null);
        }

        /// <summary>
        /// Unloading drops and disposes any held connection and reports the Unloaded hook state.
        /// </summary>
        protected override Task InnerUnload(bool reset)
        {
            return HookMonitor(HookState.Unloaded);
        }

        /// <summary>
        /// The lambda returns a pair: the bool that CheckState returns and the hook state handed
        /// back to the lock. When a state is already held it is returned unchanged with false, so
        /// nothing is rebuilt.
        /// </summary>
        private Task<bool> CheckState()
        {
            return State
                .UpdateObjectForResult(async state =>
                {
                    if (state != null) return new Tuple<bool, ZoomHookState>(false, state);

                    ZoomClient zoomApiClient = null;
                    ZoomWsClient zoomWsClient = null;

                    try
                    {
                        // The refresh callback ignores the old token and reads the refresh
                        // parameters from the saved preferences at ZoomProvider's config path; the
                        // new token replaces the one in the load info.
                        zoomApiClient = new ZoomClient(LoadInfo.AccessToken,
                            async oldToken =>
                                LoadInfo.AccessToken = await OAuthFlow
                                    .RefreshTokenFromPreferences(ZoomProvider.GetOAuthParams(), BrandingKeys.PrefZoomConfigPath),
                            ZoomConstants.ApiUrl,
                            HttpClientFactory.Default.CreateHttpClient(CreateHttpClientHandler)
                        );

                        // A REST call with the token runs before the socket opens. An expired
                        // token is refreshed here and a rejected one fails here, so the socket is
                        // never connected with either.
                        await zoomApiClient.GetUser("me");

                        // The socket takes the token as it stands after the REST check, which
                        // picks up any value the refresh callback stored during GetUser.
                        zoomWsClient = new ZoomWsClient(LoadInfo.AccessToken.Value,
                            ZoomEventSuffix.Value,
                            LogWsIn)
                        {
                            MessageHandler = OnWsMessage
                        };

                        await zoomWsClient.Connect();
                    }
                    catch (Exception ex)
                    {
                        // Whichever clients were created before the failure are disposed here,
                        // since no state is stored to own them; the rethrow reaches KeepAliveProc,
                        // which marks the device Error.
                        Logger.Exception(ex, "Check State");

                        zoomApiClient?.Dispose();
                        zoomWsClient?.Dispose();

                        throw;
                    }

                    // The owner contacts are rebuilt only after both clients are up: the internal
                    // one from the internal number, department and email, the external one from
                    // the external number, both with the owner name.
                    OwnerContactInt = CreateContact(new ContactInfo
                    {
                        Tel = LoadInfo.InternalTel,
                        DisplayName = LoadInfo.OwnerName,
                        InternalInfo = new ContactInfo.InternalContactInfo
                        {
                            Department = LoadInfo.Department,
                            Email = LoadInfo.Email,
                        },
                    });

                    OwnerContactExt = CreateContact(new ContactInfo(LoadInfo.ExternalTel, LoadInfo.OwnerName));

                    // true tells KeepAliveProc that a new connection was made; the new state now
                    // owns both clients.
                    return new Tuple<bool, ZoomHookState>(true, new ZoomHookState(zoomApiClient, zoomWsClient));
                }, null);
        }

        /// <summary>
        /// Leaves the state null by returning null from the update. Errors from dropping the socket
        /// are logged rather than thrown, so the ready state is still set to false with the given
        /// hook state: Error from a failed keep-alive or Unloaded from unload.
        /// </summary>
        private async Task HookMonitor(HookState e)
        {
            await State.UpdateObject(async state =>
            {
                try
                {
                    try
                    {
                        await (state?.Drop() ?? Task.CompletedTask);

                        state?.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Logger.Exception(ex, "Unload Exception");
                    }
                }
                finally
                {
                    state?.Dispose();
                }

                return null;
            });

            ReadyState(state: false, hookState: e);
        }

        /// <summary>
        /// Any feature type other than these three gives null.
        /// </summary>
        public override IFeature GetFeature(FeatureType type)
        {
            switch (type)
            {
                case FeatureType.Telephony:
                    return _telephonyFeature;
                case FeatureType.CallHistory:
                    return _callHistoryFeature;
                case FeatureType.Peer:
                    return _peerFeature;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Dispatches on the runtime type of the decoded message; any other message type is
        /// ignored.
        /// </summary>
        private void OnWsMessage(object obj)
        {
            switch (obj)
            {
                case UserEventDto e:
                    _peerFeature.OnUserEvent(e);
                    break;
                case PhoneEventDto e:
                    _telephonyFeature.OnCallEvent(e);
                    break;
            }
        }

        class TelephonyFeature : TelephonyFeature<ZoomDevice>
        {
            public TelephonyFeature(ZoomDevice device) : base(device)
            {
            }

            /// <summary>
            /// Keys match case-insensitively. Events not listed map to CallState.None and still
            /// reach UpdateCall. For example CallMissed maps to End, which removes the call, while
            /// CallHold maps to Held and updates it.
            /// </summary>
            private static readonly Dictionary<string, CallState> EventTypes = new Dictionary<string, CallState>(StringComparer.OrdinalIgnoreCase)
            {
                { ZoomEventCallTypes.CallCreated, CallState.Dialing },
                { ZoomEventCallTypes.CallEngaged, CallState.End },
                { ZoomEventCallTypes.CallMissed, CallState.End },
                { ZoomEventCallTypes.CallCancelled, CallState.End },
                { ZoomEventCallTypes.Connecting, CallState.Connected },
                { ZoomEventCallTypes.Answered, CallState.Connected },
                { ZoomEventCallTypes.CallRinging, CallState.Dialing },
                { ZoomEventCallTypes.CallTerminated, CallState.End },
                { ZoomEventCallTypes.CallHold, CallState.Held },
            };

            public override Call CreateCall(CallUpdateInfo info)
            {
                return new ZoomCall(this, info);
            }

            /// <summary>
            /// Dialing opens a URL built as prefix, dial string and suffix in the system browser;
            /// no Call object is created here, so the result is null.
            /// </summary>
            protected override Task<Call> InnerMakeCallAsync(PreparedNumber destination, DialingEndpoint dialingEndpoint, string origin = null)
            {
                var url = ZoomUrls.CallPrefix + destination.DialString + ZoomUrls.CallSuffix;

                Platform.Current.OpenUrlInBrowser(url);

                return Task.FromResult<Call>(null);
            }

            public override Task<Call> FeatureCall(PreparedNumber destination, DialingEndpoint dialingEndpoint)
            {
                throw new NotImplementedException();
            }

            public override Task<Call> PickupCall(PreparedNumber destination, DialingEndpoint dialingEndpoint)
            {
                throw new NotImplementedException();
            }

            protected override Task InnerAnswer(Call call, DialingEndpoint dialingEndpoint)
            {
                throw new NotImplementedException();
            }

            public override Task Hangup(Call call)
            {
                throw new NotImplementedException();
            }

            public override Task Hold(Call call)
            {
                throw new NotImplementedException();
            }

            protected override Task InnerUnhold(Call call)
            {
                throw new NotImplementedException();
            }

            public override Task Deflect(Call call, PreparedNumber destination)
            {
                throw new NotImplementedException();
            }

            public override Task TransferComplete(Call heldcall, Call call)
            {
                throw new NotImplementedException();
            }

            public override Task Conference(Call heldcall, Call call)
            {
                throw new NotImplementedException();
            }

            /// <summary>
            /// The Zoom call id serves as the host id both to remove ended calls and to create or
            /// update live ones.
            /// </summary>
            internal void OnCallEvent(PhoneEventDto e)
            {
                var callId = e.Payload.Object.CallId;

                var state = EventTypes.GetValueOrDefault(e.Event, CallState.None);

                // Ended calls are removed before direction and numbers are read, so an End event
                // needs only a call id in its payload.
                if (state == CallState.End)
                {
                    CallHub.RemoveCallByHostId(callId, true);

                    return;
                }

                // Direction is taken from the start of the event name. Any event whose name does
                // not start with ZoomEventCallTypes.Outgoing is treated as inbound.
                var isOutgoing = e.Event.Left(ZoomEventCallTypes.Outgoing.Length) == ZoomEventCallTypes.Outgoing;

                // Outbound events read the caller's phone number and the callee's extension;
                // inbound events swap which field is read on each side. The prefix test above
                // compares with ==, so it is case-sensitive, unlike the EventTypes lookup.
                var callerTel = isOutgoing ? e.Payload.Object.Caller.PhoneNumber : e.Payload.Object.Caller.ExtensionNumber;
                var calledTel = isOutgoing ? e.Payload.Object.Callee.ExtensionNumber : e.Payload.Object.Callee.PhoneNumber;

                // New contacts are made from bare numbers on every event; no names are taken from
                // the event.
                var callerContact = Device.CreateContact(new ContactInfo(callerTel));
                var calledContact = Device.CreateContact(new ContactInfo(calledTel));

                var callUpdateInfo = new CallUpdateInfo(callId, state)
                {
                    Direction = isOutgoing ? CallDirection.Outbound : CallDirection.Inbound,
                    Called = calledContact,
                    Caller = callerContact,
                };

                CallHub.UpdateCall(callUpdateInfo, UpdateCallAction.None);
            }
        }
        
        class PeerFeature : PeerFeature<ZoomDevice>
        {
            public PeerFeature(ZoomDevice device) : base(device)
            {
            }

            /// <summary>
            /// Live monitoring is not offered: every peer is reported Invalid and unmonitoring does
            /// nothing.
            /// </summary>
            protected override Task<MonitorResult> InnerMonitorPeer(Peer peer)
                => Task.FromResult(MonitorResult.Invalid);

            protected override Task InnerUnmonitorPeer(Peer peer)
                => Task.CompletedTask;

            /// <summary>
            /// Reads the held REST client under a reader lock, lists the phone users and turns each
            /// one into a peer with Transform.
            /// </summary>
            public override Task<Peer[]> FetchPeers()
                => Device.State.ReaderLockForResult(async state =>
                    (await state.ZoomApiClient.GetPhoneUsers())
                        .Users.ToEnumerableWithNullCheck().Select(Transform).ToArray(), true);

            public override Task<Peer> FetchPeerById(string id)
                => throw new NotImplementedException();

            internal void OnUserEvent(UserEventDto e)
            {
                switch (e.Event)
                {
                    case ZoomEventUserTypes.Presence:
                        break;
                    case ZoomEventUserTypes.Settings:
                        break;
                }
            }

            /// <summary>
            /// The peer's contact is built from the user's extension and name; the Zoom user id and
            /// email are passed through as they are.
            /// </summary>
            private Peer Transform(PhoneUserDto dto) => new Peer(this,
                dto.Id,
                Device.CreateContact(new ContactInfo(dto.ExtensionNumber, dto.Name)),
                null,
                dto.Email);
        }

        class CallHistoryFeature : CallHistoryFeature<ZoomDevice>
        {
            public CallHistoryFeature(ZoomDevice device) : base(device)
            {
            }

            /// <summary>
            /// Call logs for the signed-in user ("me") are read under the reader lock through the
            /// same held REST client.
            /// </summary>
            public override Task<CallHistoryItem[]> FetchCallHistory()
                => Device.State.ReaderLockForResult(async state =>
                    (await state.ZoomApiClient.GetUserCallLogs("me"))
                        .CallLogs.ToEnumerableWithNullCheck().Select(Transform).ToArray(), true);

            /// <summary>
            /// Direction is Outbound only when the log's direction equals
            /// ZoomApiCallLogTypes.Outgoing ignoring case, otherwise Inbound. A call counts as
            /// answered when it has any duration: 0 gives unanswered with zero length, 95 gives
            /// answered with 1 minute 35 seconds. The start time is the UTC form of the log's
            /// timestamp.
            /// </summary>
            private CallHistoryItem Transform(CallLogsDto.CallLogDto dto) =>
                new CallHistoryItem(dto.Id)
                {
                    CalledContact = Device.CreateContact(new ContactInfo(dto.CalleeNumber, dto.CalleeName)),
                    CallerContact = Device.CreateContact(new ContactInfo(dto.CallerNumber, dto.CallerName)),
                    Direction = dto.Direction.Equals(ZoomApiCallLogTypes.Outgoing, StringComparison.OrdinalIgnoreCase)
                        ? CallDirection.Outbound
                        : CallDirection.Inbound,
                    StartTimeUtc = dto.DateTime.UtcDateTime,
                    IsAnswered = dto.Duration > 0,
                    Duration = TimeSpan.FromSeconds(dto.Duration),
                };
        }

        /// <summary>
        /// Wraps each handler made by the factory so that requests are logged through LogOut and
        /// responses through LogIn.
        /// </summary>
        private HttpMessageHandler CreateHttpClientHandler(HttpClientHandler handler)
            => new HttpClientLoggingHandler2(handler, LogOut, LogIn);

        /// <summary>
        /// All three loggers tag their entries with the device type name; LogWsIn is given to the
        /// websocket client for incoming socket traffic.
        /// </summary>
        private void LogOut(string msg) => DataLogger.Log(DeviceType.ToString(), DataDirection.Write, msg);
        private void LogIn(string msg) => DataLogger.Log(DeviceType.ToString(), DataDirection.Read, msg);
        private void LogWsIn(string msg) => DataLogger.Log(DeviceType.ToString(), DataDirection.Read, msg);
    }
}
