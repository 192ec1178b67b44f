/*
 * Keeps a slot's per-line stake table and the selected index, and shows the total bet (stake times
 * LineNum) on TextBet. Table changes come through the static UpdateBet or through SetBetTable,
 * which also insert the user's MaxBet divided by LineNum as an extra step. Button handlers,
 * SetIndex, SetBet and SetProperBet move the index and then refresh the text through Validate.
 * Bankrupt mode in BaseSlotManager overrides both the displayed and the returned bet with the
 * current bankrupt offer. One live instance is reachable through the static field.
 */
using PRIVORA.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlotBet : Hidable
{

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; UpdateBet does nothing while it is null.
    /// </summary>
    public static SlotBet instance;

    public GameObject BetDownButton;
    public GameObject BetUpButton;

    /// <summary>
    /// Gates OnBetUp and OnBetDown only; the bet sound still plays when this is false.
    /// </summary>
    protected bool Enabled;
    public int LineNum { get; protected set; }

    public Button BtnBetDown;
    public Button BtnBetUp;

    public Image ImgBetDown;
    public Image ImgBetUp;

    public Text TextBet;

    protected int BetIndex;
    /// <summary>
    /// OrgBetTable keeps the table without the inserted MaxBet step, so SetMaxBet can rebuild from
    /// it without piling up extra entries; BetTable is the working table that BetIndex points into.
    /// </summary>
    protected long[] OrgBetTable = { 200, 400, 600, 1000, 2000 };
    protected long[] BetTable = { 200, 400, 600, 1000, 2000 };
    public float Offset = 0.00039f;

    public GameObject SlotBetText;

    private void Awake()
    {
        instance = this;
        // Default of 25 lines until SetBetTable supplies the real count.
        LineNum = 25;
        base.Awake();
    }

    void OnDestroy()
    {
        Debug.Log("SlotBet OnDestroy");
        instance = null;
    }

    public void OnBetUp()
    {
        Sound.Play("meta_slot_bet");
        if (!Enabled)
        {
            return;
        }

        // Example with LineNum 25, MaxBet 20000 and the default table: index 1 (total 10000) moves
        // to index 2 (15000); from there index 3 would give 25000, which is over MaxBet, so the
        // selection wraps back to index 0 instead of skipping ahead.
        BetIndex++;
        if (BetIndex > BetTable.Length - 1)
        {
            BetIndex = 0;
        }

        if ((BetTable[BetIndex] * LineNum) > UserInfoManager.instance.MaxBet)
        {
            BetIndex = 0;
        }

        SetIndex(BetIndex);
        BaseSlotUI.GetInstance().CheckCoin();

        string reachBet = (BetTable[BetIndex] * LineNum) <= UserInfoManager.Point.Coin ? "Y" : "N";
        // The logged value is the total bet, followed by Y when the player's coins cover it and N
        // otherwise.
        NetworkManager.Log(ActionLog.CATEGORY.SLOT, ActionLog.ACTION.SLOT_BET_PLUS, $"{BetToString((BetTable[BetIndex] * LineNum))}:{reachBet}");
        BaseSlotManager.GetInstance().UpdateOnProgressive();
    }

    public void SetMaxBet()
    {
        List<long> newBetTable = new List<long>(OrgBetTable);
        // Integer division makes the inserted stake the largest per-line amount whose total stays
        // within MaxBet, e.g. 20000 / 25 = 800, giving {200, 400, 600, 800, 1000, 2000} and
        // selecting index 3.
        long newMaxBetVlaue = UserInfoManager.instance.MaxBet / LineNum;

        if (!newBetTable.Contains(newMaxBetVlaue))
        {
            newBetTable.Add(newMaxBetVlaue);
            newBetTable.Sort();
        }
        BetTable = newBetTable.ToArray();

        int maxIndex = 0;
        // The table is sorted, so the scan stops at the first stake above the limit and keeps the
        // last one at or below it; if even index 0 is above, index 0 is used.
        for (int i = 0; i < BetTable.Length; i++)
        {
            if (BetTable[i] <= newMaxBetVlaue)
                maxIndex = i;
            else
                break;
        }
        Debug.LogFormat("SetMaxBet {0}x{1} = {2} < {3}", BetTable[maxIndex], LineNum, BetTable[maxIndex] * LineNum , UserInfoManager.instance.MaxBet); 
        SetIndex(maxIndex);
        BaseSlotUI.GetInstance().CheckCoin();
        BaseSlotManager.GetInstance().UpdateOnProgressive();
    }

    public void OnBetDown()
    {
        Sound.Play("meta_slot_bet");
        if (!Enabled)
        {
            return;
        }
        long MaxBet = UserInfoManager.instance.MaxBet;

        BetIndex--;
        if (BetIndex < 0)
        {
            // Going below the first entry wraps to the largest stake, and the loop below then
            // walks down to the first one whose total fits MaxBet, stopping at index 0 even if
            // that one does not fit.
            BetIndex = BetTable.Length - 1;
        }

        while (BetIndex > 0 && (BetTable[BetIndex] * LineNum) > MaxBet)
        {
            BetIndex--;
        }

        SetIndex(BetIndex);
        BaseSlotUI.GetInstance().CheckCoin();

        long bet = BetTable[BetIndex] * LineNum;
        string reachBet = bet <= UserInfoManager.Point.Coin ? "Y" : "N";
        NetworkManager.Log(ActionLog.CATEGORY.SLOT, ActionLog.ACTION.SLOT_BET_MINUS, $"{BetToString(bet)}:{reachBet}");
        BaseSlotManager.GetInstance().UpdateOnProgressive();
    }

    public virtual long Bet
    {
        get
        {
            if (BaseSlotManager.GetInstance().IsBankruptMode)
            {
                // Per-line share of the bankrupt offer, so Bet * LineNum matches TotalBet in this
                // mode apart from integer truncation.
                return UserInfoManager.instance.currentBankruptOffer.Bet / LineNum;
            }

            if (BetIndex < 0)
                return 0;
            return BetTable[BetIndex];
        }
    }

    public virtual long TotalBet
    {
        get
        {
            if (BaseSlotManager.GetInstance().IsBankruptMode)
            {
                return UserInfoManager.instance.currentBankruptOffer.Bet;
            }
            return Bet * LineNum;
        }
    }

    public virtual void SetBetTable(long[] betTable, int LineNum)
    {
        this.LineNum = LineNum;

        // A zero line count becomes 1 in both the field and the parameter, so the MaxBet division
        // below cannot divide by zero.
        if (this.LineNum == 0)
        {
            this.LineNum = 1;
            LineNum = 1;
        }

        this.OrgBetTable = betTable;
        List<long> newBetTable = new List<long>(betTable);
        long newMaxBetVlaue = UserInfoManager.instance.MaxBet / LineNum;

        if (!newBetTable.Contains(newMaxBetVlaue))
        {
            newBetTable.Add(newMaxBetVlaue);
            newBetTable.Sort();
        }

        BetTable = newBetTable.ToArray();

        // The selection resets to the smallest stake; nothing here refreshes TextBet.
        BetIndex = 0;

        // Text 출력은 Validate 호출에서 된다.      
    }

    public virtual void SetProperBet()
    {
        // Aims for a total bet near one fiftieth of the coin balance. Example with 1,000,000 coins
        // and LineNum 25 on the default table: the target is 20000; 600 (15000) and 1000 (25000)
        // both miss by 5000, and the strict comparison keeps the first, 600. Totals above the
        // coins or MaxBet are skipped, and if none qualify index 0 is used.
        long TotalCoin = UserInfoManager.Point.Coin / 50;
        long minBet = Int64.MaxValue;
        int minIndex = 0;

        for (int i = 0; i < BetTable.Length; i++)
        {
            long TotalBet = BetTable[i] * LineNum;
            long abs = Math.Abs(TotalCoin - TotalBet);
            if (minBet > abs)
            {
                if (TotalBet <= UserInfoManager.Point.Coin)
                {
                    if (TotalBet <= UserInfoManager.instance.MaxBet)
                    {
                        minBet = abs;
                        minIndex = i;
                    }
                }
            }
        }

        BetIndex = minIndex;

        if (SlotBetText != null)
        {
            SlotBetText.SetActive(true);
        }

        Validate();
    }

    public virtual void SetBet(long bet)
    {
        // Converts the total back to a per-line stake and looks that stake up in the current
        // table.
        BetIndex = MyExt.First(BetTable, x => (x == (bet / LineNum)));
        Validate();
    }

    public void SetIndex(int index)
    {
        BetIndex = index;
        Validate();
    }

    public virtual void Enable()
    {
        Enabled = true;

        BtnBetDown.enabled = true;
        BtnBetUp.enabled = true;

        ImgBetDown.color = Color.white;
        ImgBetUp.color = Color.white;
    }

    public virtual void Disable()
    {
        Enabled = false;

        BtnBetDown.enabled = false;
        BtnBetUp.enabled = false;

        ImgBetDown.color = Color.gray;
        ImgBetUp.color = Color.gray;
    }

    protected string BetToString(int bet)
    {
        return $"{bet:#,0}";
    }

    protected string BetToString(long bet)
    {
        return $"{bet:#,0}";
    }

    public virtual void Validate()
    {
        // A negative index is clamped to 0 before the table is read.
        if (BetIndex < 0)
        {
            BetIndex = 0;
        }

        long betValue = BetTable[BetIndex] * LineNum;
        if (BaseSlotManager.GetInstance().IsBankruptMode)
        {
            betValue = UserInfoManager.instance.currentBankruptOffer.Bet;
        }

        TextBet.text = BetToString(betValue);

        // The text colour only changes while the slot is in READY; in other states it keeps its
        // previous colour.
        if (BaseSlotManager.GetInstance().GetState() != (int)BaseSlotManager.GameState.READY)
        {
            return;
        }
        if (!BaseSlotUI.GetInstance().CheckCoin())
        {
            TextBet.color = Color.red;
        }
        else
        {
            TextBet.color = Color.white;
        }
    }
    
    public static void UpdateBet(long[] table, int lineNum)
    {
        // Order matters: SetBetTable resets the index without updating the text, and Enable turns
        // the arrow buttons back on afterwards.
        if(instance != null)
        {
            instance.SetBetTable(table, lineNum);
            UserInfoManager.instance.SetBetList(table);
            instance.Enable();
        }
    }
}
