/*
 * Paging fields shared by list responses such as CallLogsDto and PhoneUsersDto, covering both page
 * numbers and a next-page token.
 */
using Newtonsoft.Json;

namespace Device.Zoom.Client.DTO
{
    public class PaginationDto
    {

        [JsonProperty("page_count")]
        public long PageCount { get; set; }


        [JsonProperty("page_number")]
        public long PageNumber { get; set; }


        [JsonProperty("page_size")]
        public long PageSize { get; set; }


        [JsonProperty("total_records")]
        public long TotalRecords { get; set; }


        /// <summary>
        /// Stays null when the response has no next_page_token key.
        /// </summary>
        [JsonProperty("next_page_token")]
        public string NextPageToken { get; set; }
    }
}
