// Stand-in of the game server: the users and what they hold, in memory.
using System;
using System.Collections.Generic;
using PRIVORA.Data;

namespace GameServer
{
    public class User
    {
        public int Id;
        public string DeviceId;
        public string Session = Guid.NewGuid().ToString("N");
        public string Nickname;
        public int Country;
        public int Age;
        public int Gender;
        public int Picture;
        public int Level = 1;
        public long Exp;
        public long Coin;
        /// <summary>The welcome coins not yet collected.</summary>
        public long WelcomeCoin;
        public int Likes;
        public string FacebookId = "";
        public bool Online;
        public long PiggyBalance;
        /// <summary>Free spins still to play, by slot uuid.</summary>
        public readonly Dictionary<string, int> FreeSpins = new Dictionary<string, int>();
        /// <summary>The free spins played of the round being played, by slot uuid (FortuneIngots shows them).</summary>
        public readonly Dictionary<string, int> FreeSpinsPlayed = new Dictionary<string, int>();
        /// <summary>The reel stops a pending respin holds (-1 for a reel that spins), by slot uuid (DragonBall).</summary>
        public readonly Dictionary<string, int[]> Respins = new Dictionary<string, int[]>();
        /// <summary>The respin in play, or offered by the pick, by slot uuid (FortunePhoenix).</summary>
        public readonly Dictionary<string, PhoenixRespin> PhoenixRespins = new Dictionary<string, PhoenixRespin>();
        /// <summary>The multiplier the free spins still to play pay their wins by, by slot uuid (FortuneFullmoonBridge's roulette, GoldenDragon's wild multiplier).</summary>
        public readonly Dictionary<string, int> FreeSpinMultipliers = new Dictionary<string, int>();
        /// <summary>RedWall's locked wilds of the free spins still to play: each cell's spins left, by slot uuid.</summary>
        public readonly Dictionary<string, int[]> LockedWilds = new Dictionary<string, int[]>();
        /// <summary>The machines whose pick (SelectBonus) was offered and not yet answered, by slot uuid (MonkeyKing, CutieCat).</summary>
        public readonly HashSet<string> PicksOffered = new HashSet<string>();
        /// <summary>The stage of each peach (one a reel) of the free spins still to play, by slot uuid (MonkeyKing).</summary>
        public readonly Dictionary<string, int[]> PeachStages = new Dictionary<string, int[]>();
        /// <summary>The full moon mode's spins still to play, by slot uuid (FortuneFullmoonBridge).</summary>
        public readonly Dictionary<string, int> FullMoonSpins = new Dictionary<string, int>();
        /// <summary>The jackpot trigger's level (FortuneLanternFestival's cake, LionDancing's red light's charge, SweetieGangxi's jackpot ready: 1), by slot uuid.</summary>
        public readonly Dictionary<string, int> TriggerLevels = new Dictionary<string, int>();
        public readonly HashSet<int> Friends = new HashSet<int>();
        /// <summary>Friend requests this user sent and the other has not yet accepted.</summary>
        public readonly HashSet<int> SentRequests = new HashSet<int>();
        /// <summary>When this user last liked each other user, by their id.</summary>
        public readonly Dictionary<int, DateTime> LikedAt = new Dictionary<int, DateTime>();
        public readonly List<UserMail> Mails = new List<UserMail>();
        public readonly List<QnATopic> Questions = new List<QnATopic>();
        /// <summary>The action log the client sent, oldest first.</summary>
        public readonly List<ActionLog> ActionLogs = new List<ActionLog>();
        public DateTime LastSpecialBonus = DateTime.MinValue;
        public DateTime LastShopBonus = DateTime.MinValue;
        public DateTime LastDailyBonus = DateTime.MinValue;
        public DateTime LastWheel = DateTime.MinValue;
        /// <summary>The bankrupt offer taken: its free spins left, their bet, and what they won so far.</summary>
        public int BankruptSpins;
        public long BankruptBet;
        public long BankruptAccCoin;
        /// <summary>lottery tickets bought and not yet drawn; drawn tickets not yet collected.</summary>
        public readonly List<LotteryReceipt> LotteryTickets = new List<LotteryReceipt>();
        public readonly List<LotteryDrawResult> LotteryResults = new List<LotteryDrawResult>();
        public bool PushOn = true;
        /// <summary>Whether the Facebook event's coins were paid.</summary>
        public bool FacebookEventPaid;
        /// <summary>When the coupon claimed from the coupon event ends; null while not claimed.</summary>
        public DateTime? CouponEnd;
        public bool AgreedLicense;
        public bool RatedUs;

        /// <summary>Exp needed to leave a level.</summary>
        public long ExpToNextLevel { get { return Level * 100000L; } }

        public UserProfile Profile()
        {
            return new UserProfile(Id, Nickname, Country, Level, Exp, 0, Coin, Age, Gender, Picture);
        }

        public PlayerProfile PlayerProfile(User viewer)
        {
            var profile = new PlayerProfile();
            profile.Id = Id;
            profile.Nickname = Nickname;
            profile.Country = Country;
            profile.Level = Level;
            profile.Exp = Exp;
            profile.Coin = Coin;
            profile.Like = Likes;
            profile.Picture = Picture;
            profile.FacebookId = FacebookId;
            profile.Age = Age;
            profile.Gender = Gender;
            profile.Status = Friends.Contains(viewer.Id) ? PRIVORA.Data.PlayerProfile.RequestStatus.AlreadyFriend
                : viewer.SentRequests.Contains(Id) ? PRIVORA.Data.PlayerProfile.RequestStatus.SentRequest
                : SentRequests.Contains(viewer.Id) ? PRIVORA.Data.PlayerProfile.RequestStatus.ReceivedRequest
                : PRIVORA.Data.PlayerProfile.RequestStatus.None;
            profile.LastOnline = DateTime.UtcNow;
            DateTime liked;
            if (viewer.LikedAt.TryGetValue(Id, out liked)) profile.LastLikedFromMe = liked;
            profile.IsOnline = Online;
            return profile;
        }
    }
}
