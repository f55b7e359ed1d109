using Newtonsoft.Json;

namespace Device.Zoom.Client.DTO
{
    /// <summary>
    /// A user's settings; each section is null where the answer lacks it.
    /// </summary>
    public class UserSettingsDto
    {
        [JsonProperty("schedule_meeting")]
        public ScheduleMeeting ScheduleMeeting { get; set; }

        [JsonProperty("in_meeting")]
        public InMeeting InMeeting { get; set; }

        [JsonProperty("recording")]
        public Recording Recording { get; set; }

        [JsonProperty("telephony")]
        public Telephony Telephony { get; set; }

        [JsonProperty("profile")]
        public Profile Profile { get; set; }

        [JsonProperty("integration")]
        public Integration Integration { get; set; }
    }
}
