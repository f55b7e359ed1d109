/*
 * Maps one phone user record from JSON. Calling plans and phone numbers are nested arrays whose
 * element types are declared inside this class, and PhoneUsersDto holds a page of these records.
 */
using Newtonsoft.Json;
using System;

namespace Device.Zoom.Client.DTO
{
    public class PhoneUserDto
    {

        [JsonProperty("id")]
        public string Id { get; set; }


        [JsonProperty("phone_user_id")]
        public string PhoneUserId { get; set; }


        [JsonProperty("name")]
        public string Name { get; set; }


        [JsonProperty("email")]
        public string Email { get; set; }


        [JsonProperty("extension_number")]
        public string ExtensionNumber { get; set; }


        /// <summary>
        /// Both arrays are null, not empty, when their keys are absent.
        /// </summary>
        [JsonProperty("calling_plans")]
        public CallingPlanDto[] CallingPlans { get; set; }


        [JsonProperty("phone_numbers")]
        public PhoneNumberDto[] PhoneNumbers { get; set; }


        [JsonProperty("site_id")]
        public string SiteId { get; set; }


        [JsonProperty("status")]
        public string Status { get; set; }




        public class CallingPlanDto
        {

            /// <summary>
            /// Numeric, so a missing key gives 0.
            /// </summary>
            [JsonProperty("type")]
            public long Type { get; set; }
        }


        public class PhoneNumberDto
        {

            [JsonProperty("id")]
            public string Id { get; set; }


            [JsonProperty("number")]
            public string Number { get; set; }
        }
    }
}
