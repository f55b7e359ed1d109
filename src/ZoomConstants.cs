/*
 * Gathers the plug-in's fixed strings in one static class. The only computed value is the API
 * root, read once from the host's branding when the class is initialised, with the public Zoom
 * root as the fallback where branding gives null.
 */
using UC.Common.Branding;

namespace Device.Zoom
{
    /// <summary>
    /// The plug-in's constants: Zoom's REST paths, header and form field names, event names, and
    /// the texts it logs or shows.
    /// </summary>
    public static class ZoomConstants
    {
        public const string PluginId = "Device.Zoom";
        public const string ProviderId = "Zoom";

        /// <summary>
        /// Zoom's REST API root, unless the host's branding names another.
        /// </summary>
        public static string ApiUrl { get; } = Branding.Current.GetString(BrandingKeys.ZoomApiUrl) ?? "https://api.zoom.us/v2/";

        public const string GetUsers = "users";
        /// <summary>
        /// Users and PhoneUser end in a slash, and Settings and CallLogs begin with one. Joined as
        /// PhoneUser + id + CallLogs with an id of "abc", they give "phone/users/abc/call_logs".
        /// GetUsers and PhoneUsers have no slash and name the lists themselves.
        /// </summary>
        public const string Users = "users/";
        public const string PhoneUsers = "phone/users";
        public const string PhoneUser = "phone/users/";
        public const string Settings = "/settings";
        public const string CallLogs = "/call_logs";

        public const string Authorization = "Authorization";
        /// <summary>
        /// Both prefixes keep their trailing space, so a header value is the prefix followed
        /// directly by the token or the encoded credentials.
        /// </summary>
        public const string BearerPrefix = "Bearer ";
        public const string BasicPrefix = "Basic ";
        public const string Colon = ":";
        public const string GrantType = "grant_type";
        public const string Code = "code";
        public const string RedirectUri = "redirect_uri";

        public const string Plus = "+";
        public const string Whitespace = " ";
        public const string ZoomPhoneNumberNotFound =
            "This Zoom account has no Zoom Phone number. Ask your Zoom administrator to assign one, then sign in again.";

        public const string Event = "event";
        /// <summary>
        /// The caller_ events belong to the calling side and the callee_ ones to the called side;
        /// ZoomEventCallTypes reuses these same strings under its own names.
        /// </summary>
        public const string CallRinging = "phone.caller_ringing";
        public const string CallConnected = "phone.caller_connected";
        public const string CallEnded = "phone.caller_ended";
        public const string IncomingCallRinging = "phone.callee_ringing";
        public const string IncomingCallConnected = "phone.callee_answered";
        public const string IncomingCallMissed = "phone.callee_missed";
        public const string IncomingCallDisconnected = "phone.callee_rejected";
        public const string IncomingCallEnded = "phone.callee_ended";
        public const string CallHistoryUpdated = "phone.callee_call_log_completed";
        /// <summary>
        /// These two user events are reused by ZoomEventUserTypes.
        /// </summary>
        public const string PresenceStatusUpdated = "user.presence_status_updated";
        public const string PhoneUserSettingsUpdated = "user.settings_updated";

        /// <summary>
        /// Ends in a colon and a space so that the event name can follow directly.
        /// </summary>
        public const string UnmappedEvent = "Unmapped event: ";
        public const string Device = "Device";
        public const string LogTag = "Zoom";
        public const string Requested = "Requested";
    }
}
