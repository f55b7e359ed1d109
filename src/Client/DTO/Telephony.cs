using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Device.Zoom.Client.DTO
{
	/// <summary>
	/// Settings for how participants join a webinar's audio by telephone. Every member maps to the
	/// service's snake_case JSON field name through JsonProperty, so renaming a C# property leaves
	/// the payload unchanged. Changing an attribute's string changes what is sent and read.
	/// </summary>
	public class Telephony
	{
		/// <summary>
		/// Determine how participants can join the audio portion of the webinar. The 'Third Party Audio' section should include an entry for 'Dial by your telephone'.
		///
		///Default Value: false
		/// </summary>
		[JsonProperty("third_party_audio")]
		public bool ThirdPartyAudio { get; set; }

		/// <summary>
		/// Custom texts for Third Party Audio conference info.
		/// </summary>
		[JsonProperty("audio_conference_info")]
		public string AudioConferenceInfo { get; set; }

		/// <summary>
		/// Show international numbers link on the invite email when scheduling or editing meetings.
		///
		///ADMIN will enable the show international numbers link for host and host can use customize the phone numbers to choose the link that will be provide to participants or not.
		///
		///-Enabled: both host and participants can view the link.
		///-Disabled: both host and participants won't see the link.
		///-Enabled but set invisible to participants: the link will only visible for host and hide this link for participants.
		///-Enabled but lets host control setting: host lets us to decided whether to show the link or not.
		/// </summary>
		[JsonProperty("show_international_numbers_link")]
		public bool ShowInternationalNumbersLink { get; set; }

		/// <summary>
		/// List of selected telephony regions that will be used in the invitation for participants to pick from when dialing in to a webinar
		/// </summary>
		[JsonProperty("telephony_regions")]
		public TelephonyRegions TelephonyRegions { get; set; }
	}

	/// <summary>
	/// Pairs the list of dial-in regions on offer with the one that is chosen. Both are plain
	/// strings, so a selection outside AllowedValues is never rejected in this type.
	/// </summary>
	public class TelephonyRegions
	{
		/// <summary>
		/// List of telephony regions allowed to pick from when dialing in to a meeting
		/// </summary>
		[JsonProperty("allowed_values")]
		public string[] AllowedValues { get; set; }
		/// <summary>
		/// Selected Telephony region(s) for this list of selected telephony regions to be used for the webinar.
		/// </summary>
		[JsonProperty("selection_value")]
		public string SelectionValue { get; set; }
	}
}
