/*
 * Generic envelope for pushed events. Each subclass closes T with its own ObjectDto, and the
 * nested PayloadDto carries the account id plus that typed object.
 */
using System;
using Newtonsoft.Json;

namespace Device.Zoom.Client.WsDTO
{
    /// <see cref="https://marketplace.zoom.us/docs/api-reference/websocket#zoom-events"/>
    public class EventDto<T>
    {

        [JsonProperty("event")]
        public string Event { get; set; }


        [JsonProperty("payload")]
        public PayloadDto<T> Payload { get; set; }


        [JsonProperty("event_ts")]
        public long EventTs { get; set; }





        /// <summary>
        /// Payload is declared as PayloadDto&lt;T&gt;, so TObject is always bound to the outer T.
        /// </summary>
        public class PayloadDto<TObject>
        {

            [JsonProperty("account_id")]
            public string AccountId { get; set; }


            [JsonProperty("object")]
            public TObject Object { get; set; }

        }
        
    }
}
