// Stand-in of the game server: the server's other players in a slot room, as the client reads them from
// Photon (NetworkManager.PhotonPlayerToPlayerProfile, GameManager.OnRoomPlayerPropertyChanged / OnEventLike).
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

namespace GameServer
{
    public partial class GameServer
    {
        /// <summary>Each other player seated in a slot room, by the room.</summary>
        private readonly Dictionary<Room, List<KeyValuePair<PhotonPlayer, User>>> seated = new Dictionary<Room, List<KeyValuePair<PhotonPlayer, User>>>();
        /// <summary>The other players' own spins draw from their own numbers, leaving the client's spins as they were.</summary>
        private readonly Random othersRandom = new Random(2);

        /// <summary>
        /// A slot room made by a client: the players not signed in (the server's other players) sit in it, their properties as UpdatePhotonProperty sets them.
        /// The last of them, not yet the user's friend nor asked by the user, sends the user a friend request.
        /// </summary>
        private void SeatOthers(Room room, PhotonClientStandIn client)
        {
            if (!room.CustomProperties.ContainsKey("uuid")) return;
            var others = Users.Where(user => user.DeviceId == null && !signedIn.ContainsValue(user)).Select(user =>
            {
                var player = new PhotonPlayer(false, 100 + user.Id, user.Nickname);
                player.CustomProperties["user_id"] = user.Id;
                player.CustomProperties["nickname"] = user.Nickname;
                player.CustomProperties["nation"] = user.Country;
                player.CustomProperties["coin"] = user.Coin;
                player.CustomProperties["picture"] = user.Picture;
                player.CustomProperties["level"] = user.Level;
                room.Players.Add(player);
                return new KeyValuePair<PhotonPlayer, User>(player, user);
            }).ToList();
            seated[room] = others;
            User user;
            var asker = others.Select(seat => seat.Value).LastOrDefault();
            if (asker != null && signedIn.TryGetValue(client, out user) && !asker.Friends.Contains(user.Id) && !user.SentRequests.Contains(asker.Id)) asker.SentRequests.Add(user.Id);
        }

        private List<KeyValuePair<PhotonPlayer, User>> SeatedWith(PhotonClientStandIn client)
        {
            var room = seated.Keys.FirstOrDefault(r => r.Players.Contains(client.Player));
            return room == null ? new List<KeyValuePair<PhotonPlayer, User>>() : seated[room];
        }

        /// <summary>A liked player sitting with the client likes back.</summary>
        private void LikeBack(PhotonClientStandIn client, User user, User liked)
        {
            if (!SeatedWith(client).Any(seat => seat.Value == liked)) return;
            user.Likes++;
            liked.LikedAt[user.Id] = DateTime.UtcNow;
            client.SendMonoMessage("OnEventLike", liked.Id);
        }

        /// <summary>The players sitting with the client spin too, at the machine's first bet: their coins change.</summary>
        private void OthersSpin(PhotonClientStandIn client, SlotMachine slot)
        {
            foreach (var seat in SeatedWith(client))
            {
                long bet = slot.BetTable[0] * slot.Lines.Length;
                seat.Value.Coin += slot.Spin(bet, 0, null, othersRandom).TotalWin - bet;
                client.SendPlayerPropertiesChanged(seat.Key, new Hashtable { { "coin", seat.Value.Coin } });
            }
        }
    }
}
