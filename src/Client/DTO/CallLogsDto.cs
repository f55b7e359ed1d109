/*
 * Holds one deserialized page of a call-log listing. The paging fields come from PaginationDto,
 * From and To bound the period the page covers, and each entry of CallLogs is a nested CallLogDto
 * record.
 */
using Newtonsoft.Json;
using System;

namespace Device.Zoom.Client.DTO
{
    public class CallLogsDto
    : PaginationDto
    {

        /// <summary>
        /// From and To are non-nullable, so a missing key leaves default(DateTimeOffset), and under
        /// default Newtonsoft settings a JSON null here fails deserialization.
        /// </summary>
        [JsonProperty("from")]
        public DateTimeOffset From { get; set; }


        [JsonProperty("to")]
        public DateTimeOffset To { get; set; }


        /// <summary>
        /// Null rather than empty when the response has no call_logs key, so check it before
        /// iterating.
        /// </summary>
        [JsonProperty("call_logs")]
        public CallLogDto[] CallLogs { get; set; }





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


            [JsonProperty("callee_number_type")]
            public int CalleeNumberType { get; set; }


            [JsonProperty("callee_name")]
            public string CalleeName { get; set; }


            [JsonProperty("direction")]
            public string Direction { get; set; }


            [JsonProperty("duration")]
            public long Duration { get; set; }


            [JsonProperty("result")]
            public string Result { get; set; }


            [JsonProperty("date_time")]
            public DateTimeOffset DateTime { get; set; }
        }
    }
}
