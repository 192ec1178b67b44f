/*
 * Holds the numbers picked for one lottery ticket, built empty, from an existing list, or from six
 * separate numbers.
 */
namespace PRIVORA.Data
{
    using System.Collections.Generic;
    using Newtonsoft.Json;

    public class Lottery
    {
        // Property
        [JsonProperty(PropertyName = "selected")]
        public List<int> Selected { get; private set; }

        public Lottery()
        {
            Selected = new List<int>();
        }

        /// <summary>
        /// Keeps the caller's list itself rather than a copy, so later changes to that list show up
        /// here, and a null list is stored as given.
        /// </summary>
        public Lottery(List<int> selected)
        {
            Selected = selected;
        }

        public Lottery(int num1, int num2, int num3, int num4, int num5, int num6)
        {
            // Numbers are appended in argument order with no range or duplicate check.
            Selected = new List<int>();
            Selected.Add(num1);
            Selected.Add(num2);
            Selected.Add(num3);
            Selected.Add(num4);
            Selected.Add(num5);
            Selected.Add(num6);
        }
    }
}
