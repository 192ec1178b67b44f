/*
 * Keeps the user id and session key taken from a login JSON object; only Update can set them.
 */
using Newtonsoft.Json.Linq;

namespace PRIVORA.Data
{
    public class LoginInfo
    {
        public LoginInfo()
        {
        }

        public int Id { get; private set; }
        public string SessionKey { get; private set; }

        public void Update(JObject jData)
        {
            Id = (int)jData["id"];
            this.SessionKey = jData["session"].ToString();
        }
    }
}
