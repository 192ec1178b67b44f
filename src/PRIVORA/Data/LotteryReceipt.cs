/*
 * Records a submitted lottery ticket: the chosen numbers plus the issue and draw dates, all stored
 * by the constructor as given.
 */
namespace PRIVORA.Data
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class LotteryReceipt
    {
        // Properties
        [JsonProperty(PropertyName = "selected")]
        public List<int> Selected { get; set; }

        [JsonProperty(PropertyName = "issue_date")]
        public DateTime IssueDate { get; set; }

        [JsonProperty(PropertyName = "draw_date")]
        public DateTime DrawDate { get; set; }

        public LotteryReceipt(List<int> selected, DateTime issueDate, DateTime drawDate)
        {
            Selected = selected;
            IssueDate = issueDate;
            DrawDate = drawDate;
        }

        /// <summary>
        /// Selected must be non-null because ToArray is called on it here, and the dates are
        /// formatted in the current culture's default format.
        /// </summary>
        public override string ToString()
        {
            return string.Format(
                "selected: {0}, issue_date: {1}, draw_date: {2}",
                Selected.ToArray(), IssueDate, DrawDate
            );
        }
    }
}
