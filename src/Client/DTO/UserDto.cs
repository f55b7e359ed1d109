/*
 * Holds one user of the account as Newtonsoft.Json reads it; each property is bound to the
 * snake_case field named in its attribute, and a field the answer lacks stays null.
 */
using Newtonsoft.Json;

namespace Device.Zoom.Client.DTO
{
    public class UserDto
    {

        [JsonProperty("first_name")]
        public string FirstName { get; set; }


        [JsonProperty("last_name")]
        public string LastName { get; set; }


        [JsonProperty("email")]
        public string Email { get; set; }


        [JsonProperty("dept")]
        public string Dept { get; set; }


        [JsonProperty("account_id")]
        public string AccountId { get; set; }
    }
}
