/*
 * Models a pushed user event, with Payload.Object holding the user's id, email, client details and
 * presence status as of DateTime.
 */
using System;
using Newtonsoft.Json;

namespace Device.Zoom.Client.WsDTO
{
    public class UserEventDto
    : EventDto<UserEventDto.ObjectDto>
    {

        public class ObjectDto
        {

            [JsonProperty("date_time")]
            public DateTimeOffset DateTime { get; set; }


            [JsonProperty("email")]
            public string Email { get; set; }


            [JsonProperty("id")]
            public string Id { get; set; }


            /// <summary>
            /// LoginType is nullable, so events without a login type deserialize to null rather
            /// than 0, while non-nullable fields like DateTime fall back to their defaults.
            /// </summary>
            [JsonProperty("login_type")]
            public Nullable<int> LoginType { get; set; }


            [JsonProperty("client_type")]
            public string ClientType { get; set; }


            [JsonProperty("version")]
            public string Version { get; set; }


            [JsonProperty("presence_status")]
            public string PresenceStatus { get; set; }
            
        }
    }
}
