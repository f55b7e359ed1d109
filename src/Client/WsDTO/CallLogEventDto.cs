/*
 * Models a pushed call-log event. The generic EventDto supplies the event name, timestamp and
 * account id. Payload.Object is typed as the nested ObjectDto, which pairs a user id with that
 * user's call log entries.
 */
using Newtonsoft.Json;
using System;

namespace Device.Zoom.Client.WsDTO
{
    public class CallLogEventDto
    : EventDto<CallLogEventDto.ObjectDto>
    {

        public class ObjectDto
        {

            [JsonProperty("user_id")]
            public string UserId { get; set; }


            [JsonProperty("call_logs")]
            public CallLogDto[] CallLogs { get; set; }
            
        }



        /// <summary>
        /// Unlike CallLogsDto.CallLogDto from the REST listing, this entry has no callee_name and
        /// adds path, recording and voicemail flags, call_id and call_end_time, so the two types
        /// are not interchangeable.
        /// </summary>
        public class CallLogDto
        {

            [JsonProperty("id")]
            public string Id { get; set; }


            [JsonProperty("call_type")]
            public string CallType { get; set; }


            [JsonProperty("caller_number")]
            public string CallerNumber { get; set; }


            [JsonProperty("caller_number_type")]
            public string CallerNumberType { get; set; }


            [JsonProperty("caller_name")]
            public string CallerName { get; set; }


            [JsonProperty("callee_number")]
            public string CalleeNumber { get; set; }


            /// <summary>
            /// Parsed as an integer, whereas CallerNumberType stays a string.
            /// </summary>
            [JsonProperty("callee_number_type")]
            public int CalleeNumberType { get; set; }


            [JsonProperty("direction")]
            public string Direction { get; set; }


            [JsonProperty("duration")]
            public long Duration { get; set; }


            [JsonProperty("result")]
            public string Result { get; set; }


            [JsonProperty("date_time")]
            public DateTimeOffset DateTime { get; set; }


            [JsonProperty("path")]
            public string Path { get; set; }


            [JsonProperty("has_recording")]
            public bool HasRecording { get; set; }


            [JsonProperty("has_voicemail")]
            public bool HasVoicemail { get; set; }


            [JsonProperty("call_id")]
            public string CallId { get; set; }


            /// <summary>
            /// DateTime and CallEndTime are non-nullable, so absent keys leave
            /// default(DateTimeOffset).
            /// </summary>
            [JsonProperty("call_end_time")]
            public DateTimeOffset CallEndTime { get; set; }

        }
    }
}
