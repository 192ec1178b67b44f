/*
 * Shows a linked jackpot amount together with two sets of tier amounts: the slot's own tiers from
 * the base class, and the tiers of a second "left" SlotJackpotInfo that LobbyLogic returns for
 * this slot. Init first resolves the left info and seeds its slopes, then runs the base setup,
 * whose virtual Set call reaches LeftSet through the override; if no left info is found, the
 * component disables itself. Each frame, Update advances the own tiers, the left tiers and the
 * linked value with the same linear ramp. DrawText then writes all three to TextMeshPro labels and
 * publishes both tier arrays to LobbyLogic.
 */
using PRIVORA.Data;
using TMPro;
using UnityEngine;

public class JackpotProgressive_LINKED : JackpotProgressive
{
    const float UPTEXT_TWEEN_TIME = 15.0f;
    const float DOWN_TEXT_TWEEN_TIME = 1.0f;
    [SerializeField]
    private TextMeshProUGUI linkedjackpotTxt;
    [SerializeField]
    private TextMeshProUGUI[] jackpotTxt;
    [SerializeField]
    private TextMeshProUGUI[] leftjackpotTxt;
    private SlotJackpotInfo Leftslotjackpots;
    private long[] Leftslope;
    private int LeftJackpotCount; // 잭팟 종류
    private long[] LeftjackpotOld; // 이전잭팟상금
    private long[] LeftjackpotNew; // 스패셜로 부터 받아온 지정된 잭팟 금액
    private long[] LeftjackpotNow;   // 현재 출력할 잭팟 금액
    /// <summary>
    /// Ramp for the linked amount, which uses position 0 of the left balance lists rather than
    /// counting from their end like the tiers.
    /// </summary>
    private long Linkedslope;
    private long LinkedjackpotNow;

    public override void Init(params object[] args_)
    {
        // Must run before base.Init, because base.Init calls Set, and LeftSet indexes
        // LeftjackpotNow and Leftslope.
        Linked_LeftInit(args_);
        if (Leftslotjackpots == null)
        {
            // With enabled false, Unity stops calling Update, so DrawText never runs without left
            // info.
            enabled = false;
            return;
        }
        base.Init(args_);
    }

    public override void UpdateText(SlotJackpotInfo _slotjackpots)
    {
        currenttime = 0; //현재시간
        slotjackpots = _slotjackpots;
        // The left info is fetched again on each refresh, so LeftSet reads its current balances.
        Leftslotjackpots = LobbyLogic.instance.GetLeftSlotJackpotInfo(slotjackpots);
        Set();
    }

    protected override void Update()
    {
        currenttime += Time.deltaTime;
        if (JackpotCount > 0 && jackpotOld.Length != 0 && jackpotNew.Length != 0 && jackpotNow.Length != 0)
        {
            for (int i = 0; i < JackpotCount; i++)
            {
                jackpotNow[i] = jackpotOld[jackpotOld.Length - 1 - i] + (long)((double)slope[i] * (double)currenttime / UPTEXT_TWEEN_TIME);
            }
        }

        // Same ramp as the own tiers, applied to the left info's lists.
        if (LeftJackpotCount > 0 && LeftjackpotOld.Length != 0 && LeftjackpotNew.Length != 0 && LeftjackpotNow.Length != 0)
        {
            for (int i = 0; i < LeftJackpotCount; i++)
            {
                LeftjackpotNow[i] = LeftjackpotOld[LeftjackpotOld.Length - 1 - i] + (long)((double)Leftslope[i] * (double)currenttime / UPTEXT_TWEEN_TIME);
            }
        }
        // The linked value ramps from LeftjackpotOld[0], the start value LeftSet stores for it.
        LinkedjackpotNow = LeftjackpotOld[0] + (long)((double)Linkedslope * (double)currenttime / UPTEXT_TWEEN_TIME);
        DrawText();
    }

    protected override void Set()
    {
        // Own tiers are updated first, then the left tiers and the linked amount.
        base.Set();
        LeftSet();
    }

    protected override void SetUI()
    {
        // 링크잭팟 이랑 기본 잭팟이랑 따로 해줌
        jackpotTxt = new TextMeshProUGUI[3];
        // Three label slots per row are looked up whatever the tier count, and these arrays
        // replace the serialized ones.
        leftjackpotTxt = new TextMeshProUGUI[3];
        for (int i = 0; i < 3; i++)
        {
            if (i < JackpotCount)
            {
                jackpotTxt[i] = transform.Find<TextMeshProUGUI>("progressive_BG/jackpot" + (i + 1));
                // Only the first tier label of the row stays visible; the others are found and
                // hidden, though DrawText still writes into them.
                if (i != 0)
                {
                    jackpotTxt[i].transform.SetActive(false);
                }
            }
            else
            {
                // Slots beyond the tier count are hidden through their Transform and keep null
                // array entries; DrawText only touches indexes below the count.
                transform.Find<Transform>("progressive_BG/jackpot" + (i + 1)).SetActive(false);
            }
        }
        for (int i = 0; i < 3; i++)
        {
            if (i < LeftJackpotCount)
            {
                leftjackpotTxt[i] = transform.Find<TextMeshProUGUI>("progressive_BG/leftjackpot" + (i + 1));
                if (i != 0)
                {
                    leftjackpotTxt[i].transform.SetActive(false);
                }
            }
            else
            {
                transform.Find<Transform>("progressive_BG/leftjackpot" + (i + 1)).SetActive(false);
            }
        }
        linkedjackpotTxt = transform.Find<TextMeshProUGUI>("progressive_BG/linkedjackpot");
    }

    protected override void DrawText()
    {
        for (int i = 0; i < JackpotCount; i++)
        {
            if (jackpotTxt.Length > 0)
            {
                jackpotTxt[i].text = Util.ToNumber(jackpotNow[i], -1);
            }
        }
        for (int i = 0; i < LeftJackpotCount; i++)
        {
            if (leftjackpotTxt.Length > 0)
            {
                leftjackpotTxt[i].text = Util.ToNumber(LeftjackpotNow[i], -1);
            }
        }
        linkedjackpotTxt.text = Util.ToNumber(LinkedjackpotNow, -1);
        // lobbyRoomType 0 writes into NowNormalJackpotProgressive and any other value into
        // NowHighLimitJackpotProgressive, each at slotId - 1; the arrays are stored by reference,
        // so later frames' values show up there too.
        if (slotjackpots.lobbyRoomType == 0)
        {
            LobbyLogic.instance.NowNormalJackpotProgressive[slotjackpots.slotId - 1] = jackpotNow;
            LobbyLogic.instance.NowNormalJackpotProgressive[Leftslotjackpots.slotId - 1] = LeftjackpotNow;
        }
        else
        {
            LobbyLogic.instance.NowHighLimitJackpotProgressive[slotjackpots.slotId - 1] = jackpotNow;
            LobbyLogic.instance.NowHighLimitJackpotProgressive[Leftslotjackpots.slotId - 1] = LeftjackpotNow;
        }
    }

    private void Linked_LeftInit(params object[] args_)
    {
        // Same minimum argument count as base Init; with fewer, Leftslotjackpots stays null and
        // Init disables the component.
        if (args_.Length < 2)
        {
            return;
        }

        slotjackpots = args_[0] as SlotJackpotInfo;

        Leftslotjackpots = LobbyLogic.instance.GetLeftSlotJackpotInfo(slotjackpots);
        if (Leftslotjackpots == null)
        {
            // Logged and reported through UIManager, after which Init disables the component.
            Debug.LogError("Cant Find LeftSlotJackpotInfo=" + slotjackpots.slotId);
            UIManager.Error("Cant Find LeftSlotJackpotInfo=" + slotjackpots.slotId);
            return;
        }
        // Same type-to-tier-count mapping as the base Init.
        if (Leftslotjackpots.mJackpotType == 2 || Leftslotjackpots.mJackpotType == 3)
        {
            LeftJackpotCount = 1;
        }
        else if (Leftslotjackpots.mJackpotType == 4 || Leftslotjackpots.mJackpotType == 7 || Leftslotjackpots.mJackpotType == 9)
        {
            LeftJackpotCount = 2;
        }
        else if (Leftslotjackpots.mJackpotType == 5 || Leftslotjackpots.mJackpotType == 6 || Leftslotjackpots.mJackpotType == 10)
        {
            LeftJackpotCount = 3;
        }
        else
        {
            LeftJackpotCount = 0;
        }

        if (LeftJackpotCount != 0)
        {
            LeftjackpotNow = new long[LeftJackpotCount];
            Leftslope = new long[LeftJackpotCount];
            for (int i = 0; i < LeftJackpotCount; i++)
            {
                Leftslope[i] = Leftslotjackpots.JackpotBalanceList[Leftslotjackpots.JackpotBalanceList.Length - 1 - i] - Leftslotjackpots.OldJackpotBalanceList[Leftslotjackpots.OldJackpotBalanceList.Length - 1 - i];
                LeftjackpotNow[i] = Leftslotjackpots.OldJackpotBalanceList[Leftslotjackpots.OldJackpotBalanceList.Length - 1 - i];
            }
            // The linked amount is seeded only when the left info has at least one tier.
            Linkedslope = Leftslotjackpots.JackpotBalanceList[0] - Leftslotjackpots.OldJackpotBalanceList[0];
            LinkedjackpotNow = Leftslotjackpots.OldJackpotBalanceList[0];
        }
    }

    private void LeftSet()
    {
        // References to the left info's own arrays, so the writes below change its
        // OldJackpotBalanceList.
        LeftjackpotOld = Leftslotjackpots.OldJackpotBalanceList;
        LeftjackpotNew = Leftslotjackpots.JackpotBalanceList;
        for (int i = 0; i < LeftJackpotCount; i++)
        {
            // Same rule as base Set: drop back to the target minus the old slope if ahead,
            // otherwise continue from the shown value.
            if (LeftjackpotNow[i] > LeftjackpotNew[LeftjackpotNew.Length - 1 - i])
            {
                LeftjackpotOld[LeftjackpotOld.Length - 1 - i] = LeftjackpotNew[LeftjackpotNew.Length - 1 - i] - Leftslope[i];
            }
            else
            {
                Leftslope[i] = LeftjackpotNew[LeftjackpotNew.Length - 1 - i] - LeftjackpotNow[i];
                LeftjackpotOld[LeftjackpotOld.Length - 1 - i] = LeftjackpotNow[i];
            }
        }
        if (LeftJackpotCount != 0)
        {
            // This writes LeftjackpotOld[0] after the tier loop, so when a tier position reaches
            // 0, this start value is the one kept. Example: shown 5000 and target 5600 give
            // Linkedslope 600 and start 5000.
            if (LinkedjackpotNow > Leftslotjackpots.JackpotBalanceList[0])
            {
                LeftjackpotOld[0] = LeftjackpotNew[0] - Linkedslope;
            }
            else
            {
                Linkedslope = LeftjackpotNew[0] - LinkedjackpotNow;
                LeftjackpotOld[0] = LinkedjackpotNow;
            }
        }
    }
}
