using Newtonsoft.Json;

namespace Device.Zoom.Client.DTO
{
	/// <summary>
	/// https://marketplace.zoom.us/docs/api-reference/zoom-api/methods/#operation/webinarCreate
	/// </summary>
	public class ScheduleMeeting
	{
		/// <summary>
		/// Start video when host joins meeting.
		/// 
		/// Default Value: false
		/// </summary>
		[JsonProperty("host_video")]
		public bool HostVideo { get; set; }

		/// <summary>
		/// Start video when participants join meeting.
		/// 
		/// Default Value: false
		/// </summary>
		[JsonProperty("participants_video")]
		public bool ParticipantsVideo { get; set; }

		/// <summary>
		/// Determine how participants can join the audio portion of the meeting.
		/// 
		/// Default Value: both
		/// Allowed Values: both, telephony, voip, thirdParty
		/// </summary>
		[JsonProperty("audio_type")]
		public string AudioType { get; set; }

		/// <summary>
		/// Allow participants to join the meeting before the host starts the meeting. Only used for scheduled or recurring meetings.
		///
		///Default Value: false
		/// </summary>
		[JsonProperty("join_before_host")]
		public bool JoinBeforeHost { get; set; }

		/// <summary>
		/// Schedule a meeting using the host’s Personal Meeting ID (PMI).
		/// </summary>
		[JsonProperty("personal_meeting")]
		public bool PersonalMeeting { get; set; }

		/// <summary>
		/// Determines whether the meeting uses the personal meeting channel. When set to true, there is no need to enter a separate password. The default password is based on the host's personal meeting channel.
		///
		///Default Value: false
		/// </summary>
		[JsonProperty("use_pmi_for_scheduled_meetings")]
		public bool UsePmiForScheduledMeetings { get; set; }

		/// <summary>
		/// Reuse a Personal Meeting ID (PMI) when scheduling an instant meeting.
		///
		/// Default Value: false
		/// </summary>
		[JsonProperty("use_pmi_for_instant_meetings")]
		public bool UsePmiForInstantMeetings { get; set; }

		/// <summary>
		/// Forces the join meeting password of PMI. When set to true, the meeting password's set by host and two-step authentication configurations won't be work.
		///
		///Default Value: false
		/// </summary>
		[JsonProperty("force_pmi_jbh_password")]
		public bool ForcePmiJbhPassword { get; set; }

		/// <summary>
		/// Require a password for a host to schedule new meetings.
		/// When set to true, host will need to set a password when scheduling a new meeting. The minimum password requirement do not apply to the instant meeting created when host uses PMI.
		///
		/// Default Value: true if meeting_authentication is activated
		/// </summary>
		[JsonProperty("require_password_for_scheduling_new_meetings")]
		public bool RequirePasswordForSchedulingNewMeetings { get; set; }

		/// <summary>
		/// Require a password to join the meeting for instant meetings.
		///
		/// Default Value: true if meeting_authentication is activated
		/// </summary>
		[JsonProperty("require_password_for_instant_meetings")]
		public bool RequirePasswordForInstantMeetings { get; set; }

		/// <summary>
		/// Require a password for participants to join the meeting for PMI meetings.
		/// When setting to true, you can only enable setting require_password_for_personal_meeting in Schedule for participants.
		///
		/// Default Value: true if meeting_authentication is activated
		/// </summary>
		[JsonProperty("require_password_for_pmi_meetings")]
		public string RequirePasswordForPmiMeetings { get; set; }

		/// <summary>
		/// Personal meeting password
		/// </summary>
		[JsonProperty("pmi_password")]
		public string PmiPassword { get; set; }

		/// <summary>
		/// Should the meeting password be included as encrypted in the Direct Dial string? Password always required if participant joining by phone.
		/// 
		/// Default Value: false
		/// </summary>
		[JsonProperty("pstn_password_protected")]
		public bool PstnPasswordProtected { get; set; }

		/// <summary>
		/// Mute all participants when they join the meeting.
		/// </summary>
		[JsonProperty("mute_upon_entry")]
		public bool MuteUponEntry { get; set; }

		/// <summary>
		/// Encode the meeting password in the join meeting link. The password field will be present but blank if this option is false.
		///
		///Default Value: true
		/// </summary>
		[JsonProperty("embed_password_in_join_link")]
		public bool EmbedPasswordInJoinLink { get; set; }

		/// <summary>
		/// Requirements and restrictions applied to meeting password
		/// </summary>
		[JsonProperty("meeting_password_requirement")]
		public MeetingPasswordRequirement MeetingPasswordRequirement { get; set; }
	}
}
