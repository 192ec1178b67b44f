/*
 * Holds a player's profile as exchanged in JSON, including level, coins, friend request status,
 * last online and last like times, and live presence data. The constructor fills the stored
 * profile fields, and UpdateOnlineInfo fills presence separately: the online flag, current room,
 * current slot and lobby room type. ToString gives a one-line dump of the profile.
 */
namespace PRIVORA.Data
{
    using System;
    using Newtonsoft.Json;

    public class PlayerProfile
    {
        /// <summary>
        /// -1 marks a profile whose id has not been set, and the parameterless constructor keeps
        /// that value.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public int Id = -1;

        [JsonProperty(PropertyName = "nickname")]
        public string Nickname;

        [JsonProperty(PropertyName = "country")]
        public int Country;

        [JsonProperty(PropertyName = "level")]
        public int Level;

        [JsonProperty(PropertyName = "exp")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long Exp;

        [JsonProperty(PropertyName = "coin")]
        [JsonConverter(typeof(LongToStringConverter))]
        public long Coin;

        [JsonProperty(PropertyName = "like")]
        public int Like;

        [JsonProperty(PropertyName = "age")]
        public int Age;

        [JsonProperty(PropertyName = "gender")]
        public int Gender;

        [JsonProperty(PropertyName = "picture")]
        public int Picture;

        [JsonProperty(PropertyName = "request_status")]
        public RequestStatus Status;

        [JsonProperty(PropertyName = "last_online")]
        public DateTime LastOnline;

        /// <summary>
        /// Nullable, so the value can be absent instead of holding a placeholder date.
        /// </summary>
        [JsonProperty(PropertyName = "last_liked_from_me")]
        public DateTime? LastLikedFromMe;

        [JsonProperty(PropertyName = "facebook_id")]
        public string FacebookId;

        [JsonProperty(PropertyName = "chat_id")]
        public string ChatId;

        [JsonProperty(PropertyName = "is_online")]
        public bool IsOnline;

        [JsonProperty(PropertyName = "current_room_id")]
        public string CurrentRoomId;

        [JsonProperty(PropertyName = "current_playing_slot_uuid")]
        public string CurrentPlayingSlotUuid;

        /// <summary>
        /// Starts at -1 and changes only when UpdateOnlineInfo receives a string that parses as a
        /// number.
        /// </summary>
        [JsonProperty(PropertyName = "current_lobby_room_type")]
        public int CurrentLobbyRoomType = -1;

        /// <summary>
        /// Leaves every field at its default, with Id and CurrentLobbyRoomType at -1.
        /// </summary>
        public PlayerProfile()
        {
        }

        /// <summary>
        /// Sets the stored profile fields only. IsOnline, CurrentRoomId, CurrentPlayingSlotUuid and
        /// CurrentLobbyRoomType keep their defaults until UpdateOnlineInfo runs.
        /// </summary>
        public PlayerProfile(
            int id,
            string nickname,
            int country,
            int level,
            long exp,
            long coin,
            int like,
            int age,
            int gender,
            int picture,
            RequestStatus requestStatus,
            DateTime lastOnline,
            DateTime? lastLikedFromMe,
            string facebookId,
            string chatId)
        {
            Id = id;
            Nickname = nickname;
            Country = country;
            Level = level;
            Exp = exp;
            Coin = coin;
            Like = like;
            Age = age;
            Gender = gender;
            Picture = picture;
            Status = requestStatus;
            LastOnline = lastOnline;
            LastLikedFromMe = lastLikedFromMe;
            FacebookId = facebookId;
            ChatId = chatId;
        }

        /// <summary>
        /// The lobby room type arrives as a string and is parsed here, while the other three values
        /// are copied unchanged, null included.
        /// </summary>
        public void UpdateOnlineInfo(bool isOnline, string currentRoomId, string currentPlayingSlotUuid, string currentLobbyRoomType)
        {
            IsOnline = isOnline;
            CurrentRoomId = currentRoomId;
            CurrentPlayingSlotUuid = currentPlayingSlotUuid;

            int lobbyRoomType = -1;
            // When parsing fails (null, empty, or text such as "abc"), the previous
            // CurrentLobbyRoomType is kept rather than reset to -1; "2" sets it to 2.
            if (int.TryParse(currentLobbyRoomType, out lobbyRoomType))
            {
                CurrentLobbyRoomType = lobbyRoomType;
            }
        }

        /// <summary>
        /// Lists every field except CurrentLobbyRoomType, and a null LastLikedFromMe prints as
        /// empty text.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "id: {0}, nickname: {1}, country: {2}, level: {3}, exp: {4}, coin: {5}, like: {6}, age: {7}, gender: {8}, picture: {9}, request_status: {10}" +
                ", last_online: {11}, last_liked_from_me: {12}, facebook_id: {13}, chat_id: {14}, is_online: {15}, current_room_id: {16}, current_playing_slot_uuid: {17}",
                Id, Nickname, Country, Level, Exp, Coin, Like, Age, Gender, Picture, Status, LastOnline, LastLikedFromMe, FacebookId, ChatId, IsOnline, CurrentRoomId, CurrentPlayingSlotUuid
            );
        }

        /// <summary>
        /// Stored under request_status, with values 0 to 3: none, a sent request, a received
        /// request, and already friends.
        /// </summary>
        public enum RequestStatus
        {
            None = 0,
            SentRequest,
            ReceivedRequest,
            AlreadyFriend,
        }
    }
}
