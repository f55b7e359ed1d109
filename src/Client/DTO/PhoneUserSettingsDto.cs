using Newtonsoft.Json;

namespace Device.Zoom.Client.DTO
{
    public class PhoneUserSettingsDto
    {

        [JsonProperty("extension_number")]
        public string ExtensionNumber { get; set; }


        /// <summary>
        /// The number shown to those called outside; its Number is empty where none is set.
        /// </summary>
        [JsonProperty("outbound_caller")]
        public OutboundCallerDto OutboundCaller { get; set; }


        [JsonProperty("country")]
        public CountryDto Country { get; set; }




        public class OutboundCallerDto
        {

            [JsonProperty("number")]
            public string Number { get; set; }
        }


        public class CountryDto
        {

            /// <summary>
            /// The dialling code without a plus sign, e.g. "44".
            /// </summary>
            [JsonProperty("country_code")]
            public string CountryCode { get; set; }
        }
    }
}
