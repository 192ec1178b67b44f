/*
 * Tracks the player's coins, experience and level, and refreshes the profile, game and bet UI
 * singletons when they exist. Update and UpdateCoin take values from the server; CoinOut and
 * IncreaseCoin adjust the balance locally. For spins, KeepSpinResult first stores the level-up
 * rewards and popups from the response. ApplyNewCoin later copies the spin result from
 * BaseSlotManager, subtracts level-up coin rewards, and either animates the coin display or
 * refreshes it at once. NewCoin holds the pending total between these steps.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

namespace PRIVORA.Data
{
    public class UserPoint
    {
        public UserPoint()
        {
            Coin = 0;
            Exp = 0;
            // Defaults until the server's first Update.
            MaxExp = 1000;
            Level = 1;
			Rewards = null;
        }

        public long Coin { get; private set; }
        public long NewCoin { get; private set; }
        public long Exp { get; private set; }
        public long MaxExp { get; private set; }
        public int Level { get; private set; }

        public LevelUpReward[] Rewards { get; private set; }

        public void ClearLevelRewards()
		{
			Rewards = null;
		}

		public bool HasLevelUpReward()
		{
			// True only when Rewards holds at least one entry.
			if (Rewards.IsNullOrEmpty()) return false;

			return true;
		}

        public void Update(JToken jData)
        {
            this.Coin = (long)jData["coin"];
            this.Exp = (long)jData["exp"];
            this.Level = (int)jData["level"];

            // MaxExp is computed from the level, not read from the JSON.
            this.MaxExp = UserInfoManager.GetMaxExp(Level);
            
			if (Profile.instance != null)
            {
                Profile.instance.UpdatePoint();
            }
        }

        public void CoinOut(long coin)
        {
            this.Coin -= coin;
            if (GameManager.instance != null) GameManager.instance.UpdateCoin();
        }

        public void IncreaseCoin(long increasedCoin)
        {
            this.Coin += increasedCoin;
            if (GameManager.instance != null) GameManager.instance.UpdateCoin();
        }

        public void UpdateCoin(long coin, bool bApply = true)
        {
            // Sets both totals so no pending difference remains; with bApply false the coin UI is
            // not refreshed, but SlotBet still revalidates.
            this.NewCoin = this.Coin = coin;
            if (bApply && GameManager.instance != null) GameManager.instance.UpdateCoin();

            if (SlotBet.instance != null) SlotBet.instance.Validate();
        }

        /// <summary>
        /// Needs GameManager.instance and UserInfoManager.instance; Rewards stays set until
        /// ClearLevelRewards.
        /// </summary>
        public void KeepSpinResult(SlotCommon.SpinResponse response)
        {
            GameManager.instance.PiggybankState.UpdateInitStatus(response.piggyBank);

            Rewards = response.LevelupRewards;

			UserInfoManager.instance.SpecialPopupList = response.SpecialPopups;
        }

        public void UpdateSpinResult()
        {
            NewCoin = BaseSlotManager.Instance.SpinResult.Coin;
            Exp = BaseSlotManager.Instance.SpinResult.Exp;
            Level = (int)BaseSlotManager.Instance.SpinResult.Level;

            MaxExp = UserInfoManager.GetMaxExp(Level);
        }

        /// <summary>
        /// Level-up coins are subtracted only if KeepSpinResult has already stored Rewards.
        /// </summary>
        public void ApplyNewCoin(float duration = 0)
        {
            UpdateSpinResult();

            // A zero total in the spin result changes nothing, not even Coin.
            if (NewCoin == 0)
            {
                return;
            }

            // Example: spin coin 10000 with one reward of 2000 coins leaves NewCoin at 8000.
            if (BaseSlotManager.Instance.SpinResult.LevelupRewards.Length > 0 && Rewards != null)
            { //레벨업 코인 보상이 있는 경우
                for (int i = 0; i < BaseSlotManager.Instance.SpinResult.LevelupRewards.Length; i++)
                {
                    NewCoin -= BaseSlotManager.Instance.SpinResult.LevelupRewards[i].coin;
                }
            }
            // When animating, Coin takes the new value at once while Profile animates the display
            // over duration.
            if (GameManager.instance != null && duration > 0)
            {
                Profile.instance.UpdateCoinAnimation(NewCoin, duration);
                Coin = NewCoin;
            }
            else
            {
                Coin = NewCoin;

                if (BaseSlotManager.Instance.SpinResult.LevelupRewards.Length == 0)
                {//레벨업 보상이 없는 경우
                    Profile.instance.UpdateCoin();
                }
				else if (NewCoin == BaseSlotManager.Instance.SpinResult.Coin)
				{ //레벨업 아이템 보상 + 코인 보상이 NULL
                    Profile.instance.UpdateCoin();
                }
                else if (Rewards != null)
                {
					Profile.instance.UpdateCoin(NewCoin);

				}
            }
        }
    }
}
