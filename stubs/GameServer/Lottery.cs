// Stand-in of the game server: the lottery. A ticket is six distinct numbers from 1 to 38 and costs
// coins; the tickets bought are drawn together at the next lobby status (sign-in, or back from a slot),
// which carries the drawn tickets until they are collected; a collect pays each ticket's prize once.
using System.Collections.Generic;
using ExitGames.Client.Photon;
using System.Linq;
using Newtonsoft.Json;
using PRIVORA.Data;
using PRIVORA.Protocol;

namespace GameServer
{
    public partial class GameServer
    {
        public const long LotteryTicketCoin = 2000;
        private int nextLotteryEnterId = 1;

        private OperationResponse BetLottery(User user, Request request)
        {
            var selected = JsonConvert.DeserializeObject<Lottery>(request.String(MessageCode.BET_LOTTERY)).Selected;
            if (selected == null || selected.Count != 6 || selected.Distinct().Count() != 6 || selected.Any(n => n < 1 || n > 38)) return null;
            if (user.Coin < LotteryTicketCoin) return null;
            user.Coin -= LotteryTicketCoin;
            var ticket = new LotteryReceipt(selected, System.DateTime.UtcNow, System.DateTime.UtcNow);
            user.LotteryTickets.Add(ticket);
            return Ok(OperationCode.Lottery, MessageCode.LOTTERY_RESULT, Json(ticket));
        }

        /// <summary>Draws six numbers for all the tickets bought since the last draw; gives the drawn tickets not yet collected.</summary>
        private List<LotteryDrawResult> DrawLottery(User user)
        {
            if (user.LotteryTickets.Count > 0)
            {
                var drawn = Enumerable.Range(1, 38).OrderBy(n => random.Next()).Take(6).ToList();
                foreach (var ticket in user.LotteryTickets)
                    user.LotteryResults.Add(new LotteryDrawResult(nextLotteryEnterId++, ticket.Selected, drawn, ticket.IssueDate, System.DateTime.UtcNow));
                user.LotteryTickets.Clear();
            }
            return user.LotteryResults;
        }

        /// <summary>Pays the prize of each drawn ticket the client names (by the server's own draw) and forgets it.</summary>
        private OperationResponse CollectLottery(User user, Request request)
        {
            var named = JsonConvert.DeserializeObject<List<LotteryDrawResult>>(request.String(MessageCode.LOTTERY_DRAW_RESULT)).Select(r => r.LotteryEnterId);
            var collected = user.LotteryResults.Where(r => named.Contains(r.LotteryEnterId)).ToList();
            if (collected.Count == 0) return null;
            foreach (var result in collected)
            {
                int prize = result.MatchCount - 2;
                if (prize >= 0 && prize < Const.LOTTERY_WIN_MONEY.Length) user.Coin += Const.LOTTERY_WIN_MONEY[prize];
                user.LotteryResults.Remove(result);
            }
            return Ok(OperationCode.CollectLottery);
        }
    }
}
