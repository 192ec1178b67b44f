/*
 * Player profile record read and written by Json.NET, with the 64-bit numbers passed through
 * LongToStringConverter. It can be built empty or from ten values. Initializing sets every numeric
 * field to -1 and the nickname to empty.
 */
using Newtonsoft.Json;

namespace PRIVORA.Data
{
    public class UserProfile
    {
        /// <summary>
        /// Leaves Id at -1, the other numbers at 0 and Nickname null, unlike Initializing.
        /// </summary>
        public UserProfile()
        {

        }

        public UserProfile(int id, string nickname, int country, int level, long exp, long maxBet, long coin, int age, int gender, int picture)
        {
            Id = id;
            Nickname = nickname;
            Country = country;
            Level = level;
            Exp = exp;
            MaxBet = maxBet;
            Coin = coin;
            Age = age;
            Gender = gender;
            Picture = picture;
		}

		public void Initializing()
		{
			Id = -1;
			Nickname = string.Empty;
			Country = -1;
			Level = -1;
			Exp = -1;
			MaxBet = -1;
			Coin = -1;
			Age = -1;
			Gender = -1;
			Picture = -1;
		}
		
		[JsonProperty(PropertyName = "id")]
		public int Id = -1;
		
        [JsonProperty(PropertyName = "nickname")]
        public string Nickname;

        [JsonProperty(PropertyName = "country")]
        public int Country;

        [JsonProperty(PropertyName = "level")]
        public int Level;

		[JsonProperty(PropertyName = "exp"), JsonConverter(typeof(LongToStringConverter))]
        public long Exp;

		[JsonProperty(PropertyName = "max_bet"), JsonConverter(typeof(LongToStringConverter))]
        public long MaxBet;

		[JsonProperty(PropertyName = "coin"), JsonConverter(typeof(LongToStringConverter))]
		public long Coin;

        [JsonProperty(PropertyName = "age")]
        public int Age;

        [JsonProperty(PropertyName = "gender")]
        public int Gender;

        [JsonProperty(PropertyName = "picture")]
        public int Picture;

        /// <summary>
        /// For logs; the labels match the JSON keys.
        /// </summary>
        public override string ToString()
        {
            return string.Format("id: {0}, nickname: {1}, country: {2}, level: {3}, exp: {4}, max_bet: {5}, coin: {6}, age: {7}, gender: {8}, picture: {9}", Id, Nickname, Country, Level, Exp, MaxBet, Coin, Age, Gender, Picture);
        }
    }
}
