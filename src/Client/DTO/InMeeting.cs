/*
 * Plain data classes that Newtonsoft.Json maps to and from a snake_case JSON object of in-meeting
 * settings, with no logic, shared state or call order. Each property's JsonProperty attribute
 * fixes its JSON key, so renaming a C# property leaves the JSON key unchanged. InMeeting is the
 * outer object. Its nested values are ClosedCaptioning, VirtualBackgroundSettings (which holds an
 * array of File), two Tsp values and one TollFreeAndFeeBasedTollCall value. Keys missing from the
 * JSON leave the C# defaults in place.
 */
using Newtonsoft.Json;

namespace Device.Zoom.Client.DTO
{

    public class InMeeting
    {
        /// <summary>
        /// Each bool here reads as false when its key is absent. A JSON null for any of them makes
        /// Newtonsoft throw, since bool cannot hold null.
        /// </summary>
        [JsonProperty("e2e_encryption")]
        public bool E2EEncryption { get; set; }

        [JsonProperty("chat")]
        public bool Chat { get; set; }

        [JsonProperty("private_chat")]
        public bool PrivateChat { get; set; }

        [JsonProperty("auto_saving_chat")]
        public bool AutoSavingChat { get; set; }

        /// <summary>
        /// Kept as a string, so whatever text arrives is stored unchecked; it is null when the key
        /// is missing.
        /// </summary>
        [JsonProperty("entry_exit_chime")]
        public string EntryExitChime { get; set; }

        [JsonProperty("record_play_voice")]
        public bool RecordPlayVoice { get; set; }

        [JsonProperty("file_transfer")]
        public bool FileTransfer { get; set; }

        [JsonProperty("feedback")]
        public bool Feedback { get; set; }

        [JsonProperty("co_host")]
        public bool CoHost { get; set; }

        [JsonProperty("polling")]
        public bool Polling { get; set; }

        [JsonProperty("attendee_on_hold")]
        public bool AttendeeOnHold { get; set; }

        [JsonProperty("show_meeting_control_toolbar")]
        public bool ShowMeetingControlToolbar { get; set; }

        [JsonProperty("annotation")]
        public bool Annotation { get; set; }

        [JsonProperty("remote_control")]
        public bool RemoteControl { get; set; }

        [JsonProperty("non_verbal_feedback")]
        public bool NonVerbalFeedback { get; set; }

        [JsonProperty("breakout_room")]
        public bool BreakoutRoom { get; set; }

        [JsonProperty("closed_caption")]
        public bool ClosedCaption { get; set; }

        [JsonProperty("remote_support")]
        public bool RemoteSupport { get; set; }

        [JsonProperty("far_end_camera_control")]
        public bool FarEndCameraControl { get; set; }

        [JsonProperty("group_hd")]
        public bool GroupHd { get; set; }

        [JsonProperty("virtual_background")]
        public bool VirtualBackground { get; set; }

        /// <summary>
        /// This nested object stays null if the key is missing, so check it before reading its
        /// members.
        /// </summary>
        [JsonProperty("virtual_background_settings")]
        public VirtualBackgroundSettings VirtualBackgroundSettings { get; set; }

        [JsonProperty("custom_data_center_regions")]
        public bool CustomDataCenterRegions { get; set; }

        [JsonProperty("screen_sharing")]
        public bool ScreenSharing { get; set; }

        [JsonProperty("attention_mode_focus_mode")]
        public bool AttentionModeFocusMode { get; set; }

        [JsonProperty("who_can_share_screen")]
        public string WhoCanShareScreen { get; set; }

        [JsonProperty("who_can_share_screen_when_someone_is_sharing")]
        public string WhoCanShareScreenWhenSomeoneIsSharing { get; set; }

        [JsonProperty("waiting_room")]
        public bool WaitingRoom { get; set; }

        [JsonProperty("allow_live_streaming")]
        public bool AllowLiveStreaming { get; set; }

        [JsonProperty("request_permission_to_unmute_participants")]
        public bool RequestPermissionToUnmuteParticipants { get; set; }

        [JsonProperty("meeting_reactions")]
        public bool MeetingReactions { get; set; }

        [JsonProperty("show_a_join_from_your_browser_link")]
        public bool ShowAJoinFromYourBrowserLink { get; set; }

        [JsonProperty("allow_participants_to_rename")]
        public bool AllowParticipantsToRename { get; set; }

        /// <summary>
        /// Read as a 64-bit number rather than a flag. A missing key leaves 0, which looks the same
        /// as an explicit 0.
        /// </summary>
        [JsonProperty("allow_participants_chat_with")]
        public long AllowParticipantsChatWith { get; set; }

        [JsonProperty("allow_users_save_chats")]
        public long AllowUsersSaveChats { get; set; }

        [JsonProperty("closed_captioning")]
        public ClosedCaptioning ClosedCaptioning { get; set; }

        /// <summary>
        /// Tsp has no members, so Newtonsoft's default settings drop this object's fields on read,
        /// and it writes back as an empty object.
        /// </summary>
        [JsonProperty("webinar_live_streaming")]
        public Tsp WebinarLiveStreaming { get; set; }

        [JsonProperty("webinar_chat")]
        public Tsp WebinarChat { get; set; }

        [JsonProperty("slide_control")]
        public bool SlideControl { get; set; }

        [JsonProperty("meeting_survey")]
        public bool MeetingSurvey { get; set; }

        [JsonProperty("webinar_polling")]
        public TollFreeAndFeeBasedTollCall WebinarPolling { get; set; }
    }

    /// <summary>
    /// When closed_captioning is absent, the InMeeting property stays null rather than holding an
    /// instance with both flags false.
    /// </summary>
    public class ClosedCaptioning
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("save_caption")]
        public bool SaveCaption { get; set; }
    }

    public class VirtualBackgroundSettings
    {
        [JsonProperty("enable")]
        public bool Enable { get; set; }

        [JsonProperty("allow_videos")]
        public bool AllowVideos { get; set; }

        [JsonProperty("allow_upload_custom")]
        public bool AllowUploadCustom { get; set; }

        /// <summary>
        /// Null when the key is missing, and an empty array when the JSON holds [].
        /// </summary>
        [JsonProperty("files")]
        public File[] Files { get; set; }
    }

    /// <summary>
    /// Code that also imports System.IO must qualify this name, because File would be ambiguous
    /// there.
    /// </summary>
    public class File
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("is_default")]
        public bool IsDefault { get; set; }
    }

    /// <summary>
    /// With no properties, Tsp only records whether the JSON value was an object or null, and it
    /// serializes as {}.
    /// </summary>
    public class Tsp
    {
    }

}
