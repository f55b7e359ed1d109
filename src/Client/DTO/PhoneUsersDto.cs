/*
 * One page of phone users, with paging fields inherited from PaginationDto.
 */
using Newtonsoft.Json;

namespace Device.Zoom.Client.DTO
{
    public class PhoneUsersDto
    : PaginationDto
    {

        [JsonProperty("users")]
        public PhoneUserDto[] Users { get; set; }
    }
}
