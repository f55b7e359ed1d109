/*
 * Newtonsoft.Json mapping for a profile object whose nested entry holds a value string beside an
 * allowed_values array; nothing here checks one against the other.
 */
using Newtonsoft.Json;

namespace Device.Zoom.Client.DTO
{
    public class Profile
    {
        [JsonProperty("recording_storage_location")]
        public RecordingStorageLocation RecordingStorageLocation { get; set; }
    }

    public class RecordingStorageLocation
    {
        [JsonProperty("allowed_values")]
        public string[] AllowedValues { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
