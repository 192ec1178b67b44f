/*
 * Wraps the FAQ entries sent by the server together with an is_history flag, both set by the
 * constructor.
 */
namespace PRIVORA.Data
{
    using Newtonsoft.Json;

    public class GetFAQListResponse
    {
        [JsonProperty(PropertyName = "faq_list")]
        public FAQ[] FaqList { get; set; }

        [JsonProperty(PropertyName = "is_history")]
        public bool IsHistory;

        public GetFAQListResponse(FAQ[] faq_list, bool is_history)
        {
            FaqList = faq_list;
            IsHistory = is_history;
        }
    }
}
