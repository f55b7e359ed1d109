// Stand-in for the host's UC.Common library: the telephony, peer and call history features, the
// call hub, and the interfaces the host calls them through.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UC.Common.Contacts;
using UC.Common.Dialing;

namespace UC.Common.Device.Features
{
    public interface ITelephonyFeature : IFeature
    {
        CallHub CallHub { get; }

        Call CreateCall(CallUpdateInfo info);

        Task<Call> MakeCall(PreparedNumber destination, DialingEndpoint dialingEndpoint = null, string origin = null);
    }

    public interface IPeerFeature : IFeature
    {
        Task<Peer[]> FetchPeers();
    }

    public interface ICallHistoryFeature : IFeature
    {
        Task<CallHistoryItem[]> FetchCallHistory();
    }

    public abstract class Feature<T> : IFeature where T : DeviceBase
    {
        protected Feature(T device) => Device = device;

        public T Device { get; }
    }

    public abstract class TelephonyFeature<T> : Feature<T>, ITelephonyFeature where T : DeviceBase
    {
        protected TelephonyFeature(T device) : base(device) => CallHub = new CallHub(this);

        public CallHub CallHub { get; }

        public Task<Call> MakeCall(PreparedNumber destination, DialingEndpoint dialingEndpoint = null, string origin = null)
            => InnerMakeCallAsync(destination, dialingEndpoint, origin);

        public abstract Call CreateCall(CallUpdateInfo info);

        protected abstract Task<Call> InnerMakeCallAsync(PreparedNumber destination, DialingEndpoint dialingEndpoint, string origin = null);

        public abstract Task<Call> FeatureCall(PreparedNumber destination, DialingEndpoint dialingEndpoint);

        public abstract Task<Call> PickupCall(PreparedNumber destination, DialingEndpoint dialingEndpoint);

        protected abstract Task InnerAnswer(Call call, DialingEndpoint dialingEndpoint);

        public abstract Task Hangup(Call call);

        public abstract Task Hold(Call call);

        protected abstract Task InnerUnhold(Call call);

        public abstract Task Deflect(Call call, PreparedNumber destination);

        public abstract Task TransferComplete(Call heldcall, Call call);

        public abstract Task Conference(Call heldcall, Call call);
    }

    public enum UpdateCallAction
    {
        None
    }

    /// <summary>
    /// The host's live calls of one telephony feature, by the device's call id.
    /// </summary>
    public class CallHub
    {
        private readonly ITelephonyFeature _feature;
        private readonly Dictionary<string, Call> _calls = new();

        public CallHub(ITelephonyFeature feature) => _feature = feature;

        /// <summary>
        /// Raised for a call added, changed or removed.
        /// </summary>
        public event Action<Call> CallChanged;

        public Call[] Calls
        {
            get
            {
                lock (_calls) return _calls.Values.ToArray();
            }
        }

        public void UpdateCall(CallUpdateInfo info, UpdateCallAction action)
        {
            Call call;
            lock (_calls)
            {
                if (_calls.TryGetValue(info.HostId, out call)) call.Update(info);
                else _calls[info.HostId] = call = _feature.CreateCall(info);
            }
            CallChanged?.Invoke(call);
        }

        /// <summary>
        /// With ended, the removed call is reported in state End.
        /// </summary>
        public void RemoveCallByHostId(string hostId, bool ended)
        {
            Call call;
            lock (_calls)
            {
                if (!_calls.Remove(hostId, out call)) return;
            }
            if (ended) call.State = CallState.End;
            CallChanged?.Invoke(call);
        }
    }

    public enum MonitorResult
    {
        Ok,
        Invalid
    }

    public class Peer
    {
        public Peer(IPeerFeature feature, string id, Contact contact, Contact mobileContact, string email)
        {
            Feature = feature;
            Id = id;
            Contact = contact;
            MobileContact = mobileContact;
            Email = email;
        }

        public IPeerFeature Feature { get; }
        public string Id { get; }
        public Contact Contact { get; }
        public Contact MobileContact { get; }
        public string Email { get; }
    }

    public abstract class PeerFeature<T> : Feature<T>, IPeerFeature where T : DeviceBase
    {
        protected PeerFeature(T device) : base(device)
        {
        }

        protected abstract Task<MonitorResult> InnerMonitorPeer(Peer peer);

        protected abstract Task InnerUnmonitorPeer(Peer peer);

        public abstract Task<Peer[]> FetchPeers();

        public abstract Task<Peer> FetchPeerById(string id);
    }

    public class CallHistoryItem
    {
        public CallHistoryItem(string id) => Id = id;

        public string Id { get; }
        public Contact CallerContact { get; set; }
        public Contact CalledContact { get; set; }
        public CallDirection Direction { get; set; }
        public DateTime StartTimeUtc { get; set; }
        public bool IsAnswered { get; set; }
        public TimeSpan Duration { get; set; }
    }

    public abstract class CallHistoryFeature<T> : Feature<T>, ICallHistoryFeature where T : DeviceBase
    {
        protected CallHistoryFeature(T device) : base(device)
        {
        }

        public abstract Task<CallHistoryItem[]> FetchCallHistory();
    }
}
