/*
 * Newtonsoft.Json mapping for a recording settings object. Its password rules sit in a nested
 * RecordingPasswordRequirement object, and its ip_address_access_control entry is typed as
 * TollFreeAndFeeBasedTollCall. Each key is named by a JsonProperty attribute, so absent keys leave
 * the bools false, Length 0 and the objects null.
 */
using Newtonsoft.Json;

namespace Device.Zoom.Client.DTO
{
    public class Recording
    {
        [JsonProperty("local_recording")]
        public bool LocalRecording { get; set; }

        [JsonProperty("cloud_recording")]
        public bool CloudRecording { get; set; }

        [JsonProperty("record_speaker_view")]
        public bool RecordSpeakerView { get; set; }

        [JsonProperty("record_gallery_view")]
        public bool RecordGalleryView { get; set; }

        [JsonProperty("record_audio_file")]
        public bool RecordAudioFile { get; set; }

        [JsonProperty("save_chat_text")]
        public bool SaveChatText { get; set; }

        [JsonProperty("show_timestamp")]
        public bool ShowTimestamp { get; set; }

        /// <summary>
        /// Stored as free text, with no set of accepted values enforced here.
        /// </summary>
        [JsonProperty("auto_recording")]
        public string AutoRecording { get; set; }

        [JsonProperty("ip_address_access_control")]
        public TollFreeAndFeeBasedTollCall IpAddressAccessControl { get; set; }

        [JsonProperty("host_delete_cloud_recording")]
        public bool HostDeleteCloudRecording { get; set; }

        [JsonProperty("recording_disclaimer")]
        public bool RecordingDisclaimer { get; set; }

        [JsonProperty("auto_delete_cmr")]
        public bool AutoDeleteCmr { get; set; }

        [JsonProperty("required_password_for_shared_cloud_recordings")]
        public bool RequiredPasswordForSharedCloudRecordings { get; set; }

        /// <summary>
        /// Null when the key is absent, so readers must check it before reading Length or the
        /// flags.
        /// </summary>
        [JsonProperty("recording_password_requirement")]
        public RecordingPasswordRequirement RecordingPasswordRequirement { get; set; }
    }

    public class RecordingPasswordRequirement
    {
        /// <summary>
        /// A missing key leaves 0, and nothing here relates this number to the requirement flags
        /// below it.
        /// </summary>
        [JsonProperty("length")]
        public long Length { get; set; }

        [JsonProperty("have_letter")]
        public bool HaveLetter { get; set; }

        [JsonProperty("have_number")]
        public bool HaveNumber { get; set; }

        [JsonProperty("have_special_character")]
        public bool HaveSpecialCharacter { get; set; }

        [JsonProperty("only_allow_numeric")]
        public bool OnlyAllowNumeric { get; set; }
    }
}
