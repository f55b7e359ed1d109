namespace Device.Zoom
{
    /// <summary>
    /// Zoom's phone events as the call table names them. Outgoing is the 12-character prefix that
    /// every event of the calling side starts with.
    /// </summary>
    public static class ZoomEventCallTypes
    {
        public const string Outgoing = "phone.caller";

        public const string CallCreated = X.CallRinging;
        public const string Connecting = X.CallConnected;
        public const string CallCancelled = X.CallEnded;
        public const string CallRinging = X.IncomingCallRinging;
        public const string Answered = X.IncomingCallConnected;
        public const string CallMissed = X.CallReceived;
        public const string CallEngaged = X.IncomingCallDisconnected;
        public const string CallTerminated = X.IncomingCallEnded;
        public const string CallHold = "phone.callee_hold";
    }
}
