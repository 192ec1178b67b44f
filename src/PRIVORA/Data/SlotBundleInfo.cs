/*
 * Describes one slot bundle as plain public fields that Json.NET reads: an id, a uuid, a name, a
 * status, a version number and four flags.
 */
using UnityEngine;
using System;


using Newtonsoft.Json;

namespace PRIVORA.Data
{
    public class SlotBundleInfo
    {
        /// <summary>
        /// The values run from 0 to 3 in declaration order, and an integer under the status key is
        /// matched against these numbers.
        /// </summary>
        public enum StatusType
        {
            NORMAL = 0,
            MAINTENANCE,
            COMING_SOON,
            UPDATE_NEED,
        }

        [JsonProperty(PropertyName = "id")]
        public int Id;

        [JsonProperty(PropertyName = "uuid")]
        public string Uuid;

        [JsonProperty(PropertyName = "name")]
        public string Name;

        [JsonProperty(PropertyName = "status")]
        public StatusType Status;

        [JsonProperty(PropertyName = "embedded")]
        public bool Embedded;

        [JsonProperty(PropertyName = "version")]
        public int Version;

        [JsonProperty(PropertyName = "hit")]
        public bool Hit;

        [JsonProperty(PropertyName = "favorite")]
        public bool Favorite;

        [JsonProperty(PropertyName = "new")]
        public bool New;
    }
}
