/*
 * Shared base for the Zoom tests. It runs ZoomCloud in-process on one fixed port and resets
 * OAuthFlow's static store. It offers helpers to sign in, load a device, push an event to the open
 * sockets and poll for a condition. Because the port and the static flow state are shared by every
 * test, the assembly attribute turns off parallel runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using UC.Common;
using UC.Common.Core;
using UC.Common.Device;
using UC.Common.OAuth;
using Xunit;
using ZoomCloud;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Device.Zoom.Tests
{
    /// <summary>
    /// Each test gets a fresh ZoomCloud on the sample data, at the address tests/branding.json
    /// names, and an empty preferences store.
    /// </summary>
    public abstract class CloudTest : IAsyncLifetime
    {
        private const string CloudUrl = "http://127.0.0.1:5158";
        private WebApplication _cloud;

        public Task InitializeAsync()
        {
            // The store is static: a pair left by an earlier test would make the flow skip the
            // code exchange.
            OAuthFlow.Preferences.Clear();
            return StartCloud();
        }

        public async Task DisposeAsync() => await _cloud.DisposeAsync();

        protected async Task StartCloud(Action<JsonObject> edit = null)
        {
            // The running cloud is disposed first so its port is free before a replacement binds
            // it. A test calling this replaces the cloud InitializeAsync started.
            if (_cloud != null) await _cloud.DisposeAsync();
            // The relative path needs sample-data.json in the test's working directory.
            var data = JsonNode.Parse(File.ReadAllText("sample-data.json")).AsObject();
            // The edit runs before Create, so the server starts on the changed data.
            edit?.Invoke(data);
            _cloud = CloudServer.Create(data, CloudUrl);
            await _cloud.StartAsync();
        }

        protected static Task<LoginCredentials> SignIn(string code, LoginCredentials creds = null)
        {
            // The flow exchanges this static code only when no pair is saved yet.
            OAuthFlow.AuthorizationCode = code;
            return new ZoomProvider().ProvideCredentials(creds ?? new LoginCredentials(), ZoomConstants.ProviderId, false);
        }

        protected static async Task<(ZoomDevice, List<HookState>)> LoadDevice(string token)
        {
            var device = new ZoomDevice();
            var states = new List<HookState>();
            // Every hook state is appended in order, so tests can compare the whole sequence, e.g.
            // just Connected.
            device.ReadyStateChanged += d => states.Add(d.HookState);
            await device.Load(new DeviceLoadInfo
            {
                AccessToken = new AccessToken(token),
                OwnerName = "Alice Archer",
                InternalTel = "101",
                ExternalTel = "+14155550101"
            });
            return (device, states);
        }

        /// <summary>
        /// Answers how many open sockets the event went to.
        /// </summary>
        protected static async Task<int> PostEvent(string name, string payloadObject = null)
        {
            // The default is a call from extension 102 (+442071230102) to 101 (+14155550101), the
            // extension LoadDevice gives the owner.
            payloadObject ??= """
                {"call_id": "call-7", "caller": {"extension_number": "102", "phone_number": "+442071230102"},
                 "callee": {"extension_number": "101", "phone_number": "+14155550101"}}
                """;
            using var http = new HttpClient();
            var answer = await http.PostAsync(CloudUrl + "/events", new StringContent(
                $$"""{"event": "{{name}}", "event_ts": 1, "payload": {"account_id": "acc-1", "object": """ + payloadObject + "}}"));
            return int.Parse(await answer.Content.ReadAsStringAsync());
        }

        protected static async Task Until(Func<bool> condition)
        {
            // Polls up to 100 times at 50 ms, about five seconds. The final assert makes a timeout
            // fail the test.
            for (var i = 0; i < 100 && !condition(); i++) await Task.Delay(50);
            Assert.True(condition());
        }
    }
}
