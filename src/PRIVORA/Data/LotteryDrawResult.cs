/*
 * Records one drawn lottery entry: the player's numbers, the drawn numbers, the issue and draw
 * dates, and a match count that the constructor derives from the two lists.
 */
namespace PRIVORA.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;

    public class LotteryDrawResult
    {
        // Properties
        [JsonProperty(PropertyName = "lottery_enter_id")]
        public int LotteryEnterId { get; set; }

        [JsonProperty(PropertyName = "selected")]
        public List<int> Selected { get; set; }

        [JsonProperty(PropertyName = "drawn")]
        public List<int> Drawn { get; set; }

        [JsonProperty(PropertyName = "match_count")]
        public int MatchCount { get; set; }

        [JsonProperty(PropertyName = "issue_date")]
        public DateTime IssueDate { get; set; }

        [JsonProperty(PropertyName = "draw_date")]
        public DateTime DrawDate { get; set; }

        public LotteryDrawResult(int lotteryEnterId, List<int> selected, List<int> drawn, DateTime issueDate, DateTime drawDate)
        {
            LotteryEnterId = lotteryEnterId;
            Selected = selected;
            Drawn = drawn;

            // Matches are counted by subtraction: drawn values that also appear in selected are
            // removed, and the number removed is the match count. For drawn [3,8,15,22,31,40] and
            // selected [8,22,40,1,2,5], Except leaves [3,15,31], so MatchCount is 6 - 3 = 3.
            int drawn_count = drawn.Count;
            // Except yields only distinct values, so this subtraction relies on drawn holding no
            // repeats. A null selected list makes Except throw, and a null drawn list already
            // throws on the line above.
            int remain_count = (drawn as IEnumerable<int>).Except(selected).ToList().Count;
            MatchCount = drawn_count - remain_count;
            IssueDate = issueDate;
            DrawDate = drawDate;
        }

        public override string ToString()
        {
            return string.Format(
                    "lottery_enter_id: {0}, selected: {1}, drawn: {2}, match_count: {3}, issue_date: {4}, draw_date: {5}",
                    LotteryEnterId, Selected.ToArray(), Drawn.ToArray(), MatchCount, IssueDate, DrawDate
                );
        }
    }
}
