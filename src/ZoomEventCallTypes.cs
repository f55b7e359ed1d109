namespace Device.Zoom
{
    /// <summary>
    /// Zoom's phone events as the call table names them. Outgoing is the prefix that
    /// every event of the calling side starts with.
    /// </summary>
    public static class ZoomEventCallTypes
    {
        public const string Outgoing = "phone.caller";

        public const string CallCreated = ZoomConstants.CallRinging;
        public const string Connecting = ZoomConstants.CallConnected;
        public const string CallCancelled = ZoomConstants.CallEnded;
        public const string CallRinging = ZoomConstants.IncomingCallRinging;
        public const string Answered = ZoomConstants.IncomingCallConnected;
        public const string CallMissed = ZoomConstants.IncomingCallMissed;
        public const string CallEngaged = ZoomConstants.IncomingCallDisconnected;
        public const string CallTerminated = ZoomConstants.IncomingCallEnded;
        public const string CallHold = "phone.callee_hold";
    }
}
