/*
 * Models a pushed phone-call event. Payload.Object is the nested ObjectDto, which identifies the
 * call and channel, holds caller and callee as ContactDto records, and carries the call's
 * timestamps.
 */
using System;
using Newtonsoft.Json;

namespace Device.Zoom.Client.WsDTO
{
    public class PhoneEventDto
    : EventDto<PhoneEventDto.ObjectDto>
    {

        public class ObjectDto
        {

            [JsonProperty("call_id")]
            public string CallId { get; set; }


            [JsonProperty("channel_id")]
            public string ChannelId { get; set; }


            [JsonProperty("caller")]
            public ContactDto Caller { get; set; }


            [JsonProperty("callee")]
            public ContactDto Callee { get; set; }


            /// <summary>
            /// The three timestamps are nullable, so a key that is absent or null stays null
            /// instead of becoming default(DateTimeOffset).
            /// </summary>
            [JsonProperty("ringing_start_time")]
            public Nullable<DateTimeOffset> RingingStartTime { get; set; }


            [JsonProperty("call_end_time")]
            public Nullable<DateTimeOffset> CallEndTime { get; set; }


            [JsonProperty("connected_start_time")]
            public Nullable<DateTimeOffset> ConnectedStartTime { get; set; }


            /// <summary>
            /// A plain string, and its values are not constrained here.
            /// </summary>
            [JsonProperty("handup_result")]
            public string HandupResult { get; set; }


            [JsonProperty("sip_id")]
            public string SipId { get; set; }

        }




        /// <summary>
        /// Caller and Callee share this shape, and any of its fields is null when the event omits
        /// it.
        /// </summary>
        public class ContactDto
        {

            [JsonProperty("extension_number")]
            public string ExtensionNumber { get; set; }


            [JsonProperty("phone_number")]
            public string PhoneNumber { get; set; }


            [JsonProperty("user_id")]
            public string UserId { get; set; }


            [JsonProperty("timezone")]
            public string Timezone { get; set; }


            [JsonProperty("device_type")]
            public string DeviceType { get; set; }
        }
    }
}
