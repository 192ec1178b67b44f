/*
 * Record of a lottery draw: winning and chosen numbers, match count, coin won and new coin total,
 * all set once in the constructor; the lists are kept as passed.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PRIVORA.Data
{
	public class LotteryResult
	{
		public LotteryResult(List<int> win, List<int> my, int match, long coin, long new_coin)
		{
			WinNumbers = win;
			MyNumbers = my;
			Match = match;
			Coin = coin;
			NewCoin = new_coin;
		}

		public int Match { get; private set; }
		public long Coin { get; private set; }
		public long NewCoin { get; private set; }

		public List<int> WinNumbers { get; private set; }
		public List<int> MyNumbers { get; private set; }

	}
}
