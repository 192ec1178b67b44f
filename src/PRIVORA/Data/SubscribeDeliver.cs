/*
 * Holds one coin amount in a public field, which the constructor sets and ToString prints as
 * "coin: 500" for a value of 500.
 */
using Newtonsoft.Json;

using System.Collections.Concurrent;

namespace PRIVORA.Data
{
    public class SubscribeDeliver
    {
        public long Coin;

        public SubscribeDeliver(long coin)
        {
            Coin = coin;
        }

        public override string ToString()
        {
            return string.Format("coin: {0}", Coin);
        }
    }
}
