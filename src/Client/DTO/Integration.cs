/*
 * Newtonsoft.Json mapping for an integration settings object holding a single flag.
 */
using Newtonsoft.Json;

namespace Device.Zoom.Client.DTO
{
    public class Integration
    {
        [JsonProperty("linkedin_sales_navigator")]
        public bool LinkedinSalesNavigator { get; set; }
    }
}
