using Newtonsoft.Json;
using System.Linq;

namespace Device.Zoom.Client.DTO
{
	/// <summary>
	/// https://marketplace.zoom.us/docs/api-reference/zoom-api/methods/#operation/webinarCreate
	/// </summary>
	public class MeetingPasswordRequirement
	{
		/// <summary>
		/// Minimum password length
		///
		/// Available range is 4 - 20 characters.
		/// </summary>
		[JsonProperty("length")]
		public long Length { get; set; }

		/// <summary>
		/// Password must contain a letter
		/// </summary>
		[JsonProperty("have_letter")]
		public bool HaveLetter { get; set; }

		/// <summary>
		/// Password must contain a number
		/// </summary>
		[JsonProperty("have_number")]
		public bool HaveNumber { get; set; }

		/// <summary>
		/// Password must contain a special character
		/// </summary>
		[JsonProperty("have_special_character")]
		public bool HaveSpecialCharacter { get; set; }

		/// <summary>
		/// Password must contain both upper and lower case characters
		/// </summary>
		[JsonProperty("have_upper_and_lower_characters")]
		public bool HaveUpperAndLowerCharacters { get; set; }

		/// <summary>
		/// Only allows using numeric(0-9) if the setting is enabled
		///
		/// Default Value: false
		/// </summary>
		[JsonProperty("only_allow_numeric")]
		public bool OnlyAllowNumeric { get; set; }

		/// <summary>
		/// Max # of consecutive characters.
		///
		/// Available from 3 to 7
		/// </summary>
		[JsonProperty("consecutive_characters_length")]
		public long ConsecutiveCharactersLength { get; set; }

		/// <summary>
		/// Prohibit the use of common or easily guessed passwords(e.g. 1234, 123456, 654321, 1234abc, etc.)
		///
		/// Default Value: false
		/// </summary>
		[JsonProperty("weak_enhance_detection")]
		public bool WeakEnhanceDetection { get; set; }
	}
}
