namespace Device.Zoom
{
    /// <summary>
    /// The direction of a call log entry.
    /// </summary>
    public static class ZoomApiCallLogTypes
    {
        public const string Outgoing = "outbound";
    }
}
