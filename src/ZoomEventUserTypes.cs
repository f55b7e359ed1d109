namespace Device.Zoom
{
    /// <summary>
    /// Zoom's user events.
    /// </summary>
    public static class ZoomEventUserTypes
    {
        public const string Presence = X.CallStatusChanged;
        public const string Settings = X.PhoneUserSettingsUpdated;
    }
}
