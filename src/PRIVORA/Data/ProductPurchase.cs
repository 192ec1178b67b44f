/*
 * Holds a store purchase record: a server id, an order id, a payload, the receipt JSON and its
 * signature, and a Google or Apple token, all serialized under snake_case names.
 */
namespace PRIVORA.Data
{
    using Newtonsoft.Json;

    public class ProductPurchase
    {
        /// <summary>
        /// Numbering starts at 0 with CREATED, followed by PAYMENT_SUCCEED, FINISHED and FAILED in
        /// that order.
        /// </summary>
        public enum Status
        {
            CREATED = 0,
            PAYMENT_SUCCEED,
            FINISHED,
            FAILED,
        }

        // Json Properties
        [JsonProperty(PropertyName = "id")]
        public int Id { get; set; }

        [JsonProperty(PropertyName = "order_id")]
        public string OrderId { get; set; }

        [JsonProperty(PropertyName = "payload")]
        public string Payload { get; set; }

        /// <summary>
        /// OriginalJson is mapped to the JSON name json, not original_json.
        /// </summary>
        [JsonProperty(PropertyName = "json")]
        public string OriginalJson { get; set; }

        [JsonProperty(PropertyName = "signature")]
        public string Signature { get; set; }

        [JsonProperty(PropertyName = "gp_token")]
        public string GoogleToken { get; set; }

        [JsonProperty(PropertyName = "ap_token")]
        public string AppleToken { get; set; }

        /// <summary>
        /// appleToken is optional and defaults to null, so a call that omits it leaves AppleToken
        /// null; every other argument is stored as given.
        /// </summary>
        public ProductPurchase(int id, string orderId, string payload, string json, string signature, string googleToken, string appleToken = null)
        {
            Id = id;
            OrderId = orderId;
            Payload = payload;
            OriginalJson = json;
            Signature = signature;
            GoogleToken = googleToken;
            AppleToken = appleToken;
        }

        /// <summary>
        /// Prints every field, including the signature and both tokens, and null values appear as
        /// empty text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("id: {0}, order_id: {1}, payload: {2}, json: {3}, signature: {4}, gp_token: {5}, ap_token: {6}",
                Id, OrderId, Payload, OriginalJson, Signature, GoogleToken, AppleToken);
        }
    }
}
