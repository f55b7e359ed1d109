/*
 * Opens a websocket to a given URL with a bearer token header and turns incoming JSON text
 * messages into typed event objects. Each received message is first handed raw to the optional
 * received callback and then parsed. Its event field selects a DTO type from Map, and the whole
 * object is deserialized into that type and passed to MessageHandler. Automatic reconnection is
 * switched off, so the library does not reopen a dropped connection. Disconnect closes with a
 * normal-closure status.
 */
using System;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Threading.Tasks;
using Device.Zoom.Client.WsDTO;
using Newtonsoft.Json.Linq;
using UC.Common;
using UC.Common.Extensions;
using UC.Common.Logging;
using UC.Common.Misc;
using Websocket.Client;

namespace Device.Zoom.Client
{
    public class ZoomWsClient
    {
        public const int PendingWaitTimeout = 5000;

        private readonly WebsocketClient _client;

        public delegate void OnMessageDelegate(object obj);

        /// <summary>
        /// Event names match regardless of case; call events become phone event objects, the call
        /// log event a call log event object, while status and settings changes become user event
        /// objects.
        /// </summary>
        private static readonly Dictionary<string, Type> Map =
            new(StringComparer.OrdinalIgnoreCase)
            {
                { ZoomConstants.IncomingCallConnected, typeof(PhoneEventDto) },
                { ZoomConstants.CallConnected, typeof(PhoneEventDto) },
                { ZoomConstants.IncomingCallRinging, typeof(PhoneEventDto) },
                { ZoomConstants.CallRinging, typeof(PhoneEventDto) },
                { ZoomConstants.IncomingCallDisconnected, typeof(PhoneEventDto) },
                { ZoomConstants.IncomingCallMissed, typeof(PhoneEventDto) },
                { ZoomConstants.IncomingCallEnded, typeof(PhoneEventDto) },
                { ZoomConstants.CallEnded, typeof(PhoneEventDto) },
                { ZoomConstants.CallHistoryUpdated, typeof(CallLogEventDto) },
                { ZoomConstants.PresenceStatusUpdated, typeof(UserEventDto) },
                { ZoomConstants.PhoneUserSettingsUpdated, typeof(UserEventDto) }
            };

        public ZoomWsClient(string accessToken, string url, Action<string> received = null)
        {
            // The factory creates a new ClientWebSocket for each connection attempt and sets the
            // Authorization header from the token captured here, so the token used cannot be
            // changed for the life of this instance.
            _client = new WebsocketClient(new Uri(url),
                () =>
                {
                    var cl = new ClientWebSocket();
                    cl.Options.SetRequestHeader(ZoomConstants.Authorization, ZoomConstants.BearerPrefix + accessToken);
                    return cl;
                })
            {
                IsReconnectionEnabled = false
            };
            // The raw text reaches the received callback before parsing, so it sees every message,
            // including ones that HandleMessage then drops or fails to parse.
            _client.MessageReceived.Subscribe(r =>
            {
                received?.Invoke(r.Text);
                HandleMessage(r.Text);
            });
        }

        private void HandleMessage(string text)
        {
            // JObject.Parse throws on text that is not a JSON object. A message without the event
            // field is dropped silently, while an unmapped event name is logged as a warning and
            // dropped.
            var jo = JObject.Parse(text);
            var ev = jo.Value<string>(ZoomConstants.Event);
            if (ev == null) return;

            var t = Map.GetValueOrDefault(ev);
            if (null == t)
            {
                Logger.Warning(ZoomConstants.UnmappedEvent + ev, ZoomConstants.Device, ZoomConstants.LogTag);
                return;
            }

            var ob = jo.ToObject(t);
            // MessageHandler is read at dispatch time, so it can be set or replaced after Connect.
            // With no handler, the deserialized object is discarded.
            MessageHandler?.Invoke(ob);
        }

        public Uri Url => _client.Url;

        public OnMessageDelegate MessageHandler { get; set; }

        public async Task Connect()
        {
            // StartOrFail throws if the connection cannot be established instead of returning
            // quietly.
            await _client.StartOrFail();
        }

        public void Dispose()
        {
            _client?.Dispose();
        }

        public Task Disconnect()
        {
            return _client?.Stop(WebSocketCloseStatus.NormalClosure, ZoomConstants.Requested) ?? Task.CompletedTask;
        }
    }
}
