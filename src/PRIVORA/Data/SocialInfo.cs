/*
 * Holds club name, leader flag and a like count; Update leaves every value as it is, so only
 * Likes, with its public setter, can change.
 */
using Newtonsoft.Json.Linq;

namespace PRIVORA.Data
{
    public class SocialInfo
    {
        public SocialInfo()
        {
        }

        public string ClubName { get; private set; }
        public bool ClubLeader { get; private set; }
        public int Likes { get; set; }

        public void Update(JToken jData)
        {
        }
    }
}
