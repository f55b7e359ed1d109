// Stand-in for the host's UC.Common library: the device base class the host loads, its ready
// state, and the call types.
using System;
using System.Threading.Tasks;
using UC.Common.Contacts;
using UC.Common.Core;
using UC.Common.Device.Features;
using UC.Common.Logging;

namespace UC.Common.Device
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DeviceDescriptionAttribute : Attribute
    {
        public DeviceDescriptionAttribute(string name) => Name = name;

        public string Name { get; }
        public DeviceType DeviceType { get; set; }
    }

    public class DeviceLoadInfo
    {
        public AccessToken AccessToken { get; set; }
        public string OwnerName { get; set; }
        public string Email { get; set; }
        public string Department { get; set; }
        public string InternalTel { get; set; }
        public string ExternalTel { get; set; }
    }

    public enum HookState
    {
        None,
        Connected,
        Error,
        Unloaded
    }

    public class KeepAliveState
    {
    }

    public enum FeatureType
    {
        Telephony,
        Peer,
        CallHistory
    }

    public interface IFeature
    {
    }

    public abstract class DeviceBase
    {
        protected DeviceBase(DeviceType deviceType) => DeviceType = deviceType;

        public DeviceType DeviceType { get; }
        public DeviceLoadInfo LoadInfo { get; private set; }
        public Contact OwnerContactInt { get; protected set; }
        public Contact OwnerContactExt { get; protected set; }
        public bool IsReady { get; private set; }
        public HookState HookState { get; private set; }

        public event Action<DeviceBase> ReadyStateChanged;

        public async Task Load(DeviceLoadInfo loadInfo)
        {
            LoadInfo = loadInfo;
            await InnerLoad(loadInfo);
            await KeepAlive();
        }

        /// <summary>
        /// One pass of the host's keep-alive timer, which logs a failed pass and goes on.
        /// </summary>
        public async Task KeepAlive()
        {
            try
            {
                await KeepAliveProc(new KeepAliveState());
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Keep-alive");
            }
        }

        public Task Unload(bool reset = false) => InnerUnload(reset);

        protected void ReadyState(bool state, HookState hookState)
        {
            IsReady = state;
            HookState = hookState;
            ReadyStateChanged?.Invoke(this);
        }

        public Contact CreateContact(ContactInfo info) => new(info);

        public abstract IFeature GetFeature(FeatureType type);

        protected abstract Task KeepAliveProc(KeepAliveState arg);

        protected abstract Task<object> InnerLoad(DeviceLoadInfo cfg);

        protected abstract Task InnerUnload(bool reset);
    }

    public enum CallState
    {
        None,
        Dialing,
        Connected,
        Held,
        End
    }

    public enum CallDirection
    {
        Inbound,
        Outbound
    }

    [Flags]
    public enum CallAction
    {
        None = 0,
        Answer = 1 << 0,
        Hangup = 1 << 1,
        Hold = 1 << 2,
        Unhold = 1 << 3,
        Transfer = 1 << 4,
        Conference = 1 << 5,
        Park = 1 << 6,
        ConferenceSelect = 1 << 7,
        Callback = 1 << 8,
        Pickup = 1 << 9,
        GroupPickup = 1 << 10,
        Record = 1 << 11,
        StopRecord = 1 << 12
    }

    public class CallUpdateInfo
    {
        public CallUpdateInfo(string hostId, CallState state)
        {
            HostId = hostId;
            State = state;
        }

        public string HostId { get; }
        public CallState State { get; }
        public CallDirection Direction { get; set; }
        public Contact Caller { get; set; }
        public Contact Called { get; set; }
    }

    public abstract class Call
    {
        protected Call(ITelephonyFeature parent, CallUpdateInfo info)
        {
            Parent = parent;
            HostId = info.HostId;
            Update(info);
        }

        public ITelephonyFeature Parent { get; }
        public string HostId { get; }
        public CallState State { get; internal set; }
        public CallDirection Direction { get; private set; }
        public Contact Caller { get; private set; }
        public Contact Called { get; private set; }

        /// <summary>
        /// What the host offers for a call in each state.
        /// </summary>
        public virtual CallAction Actions => State switch
        {
            CallState.Dialing when Direction == CallDirection.Inbound
                => CallAction.Answer | CallAction.Hangup | CallAction.Pickup | CallAction.GroupPickup,
            CallState.Dialing => CallAction.Hangup,
            CallState.Connected => CallAction.Hangup | CallAction.Hold | CallAction.Transfer | CallAction.Conference
                | CallAction.ConferenceSelect | CallAction.Park | CallAction.Record | CallAction.StopRecord,
            CallState.Held => CallAction.Unhold | CallAction.Hangup | CallAction.Transfer | CallAction.Conference,
            CallState.End => CallAction.Callback,
            _ => CallAction.None
        };

        /// <summary>
        /// An update in state None keeps the call's state.
        /// </summary>
        internal void Update(CallUpdateInfo info)
        {
            if (info.State != CallState.None) State = info.State;
            Direction = info.Direction;
            Caller = info.Caller;
            Called = info.Called;
        }

        public override string ToString() => $"{Direction} call {HostId}, {State}: {Caller} -> {Called}";
    }
}
