using Newtonsoft.Json;

namespace Device.Zoom.Client.DTO
{
    /// <summary>
    /// One page of the account's users.
    /// </summary>
    public class UsersDto
    : PaginationDto
    {

        [JsonProperty("users")]
        public UserDto[] Users { get; set; }
    }
}
