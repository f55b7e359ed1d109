/*
 * Names the two user events by reusing the ZoomConstants strings, so the two classes cannot
 * disagree.
 */
namespace Device.Zoom
{
    /// <summary>
    /// Zoom's user events.
    /// </summary>
    public static class ZoomEventUserTypes
    {
        public const string Presence = ZoomConstants.PresenceStatusUpdated;
        public const string Settings = ZoomConstants.PhoneUserSettingsUpdated;
    }
}
