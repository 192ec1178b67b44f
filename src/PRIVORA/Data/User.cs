/*
 * Identifies a player by a numeric id, a device id and a Facebook id, plus a Grade value that is
 * left out of the JSON.
 */
using Newtonsoft.Json;

namespace PRIVORA.Data
{
    public class User
    {
        /// <summary>
        /// Id starts at -1 unless a constructor sets it.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public int Id = -1;

        [JsonProperty(PropertyName = "device_id")]
        public string DeviceID;

        [JsonProperty(PropertyName = "facebook_id")]
        public string FacebookID;

        [JsonIgnore]
        public int Grade;

        public User()
        {
        }

        public User(int id, string deviceId, int grade)
        {
            Id = id;
            DeviceID = deviceId;
            Grade = grade;
        }

        public User(int id, string deviceId, string facebookId, int grade)
        {
            Id = id;
            DeviceID = deviceId;
            FacebookID = facebookId;
            Grade = grade;
        }

        /// <summary>
        /// The Grade value is printed under the label test_user.
        /// </summary>
        public override string ToString()
        {
            return string.Format("id: {0}, device_id: {1}, facebook_id: {2}, test_user: {3}", Id, DeviceID, FacebookID, Grade);
        }

        /// <summary>
        /// JsonIgnore keeps Grade out of the output, so new User(5, "d", 2) serializes to
        /// {"id":5,"device_id":"d","facebook_id":null}.
        /// </summary>
        internal string ToJsonString()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
}
