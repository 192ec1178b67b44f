/*
 * Shows tier labels for a single jackpot, set up the same way as the linked single variant: one
 * text and name image per tier, unused slots hidden, and name sprites taken from jackpotname.
 * DrawText either mirrors the lobby's NowJackpotProgressive values when the type is SINGLE_SINGLE,
 * or shows this component's own ramped jackpotNow and publishes it to LobbyLogic for the slot.
 */
using PRIVORA.Data;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class JackpotProgressive_SINGLE : JackpotProgressive
{
    [SerializeField]
    private TextMeshProUGUI[] jackpotTxt;
    private Image[] jackpot;   // 잭팟 추첨에 참여하고 있는 잭팟 하이라이트 처리 용

    protected override void SetUI()
    {
        jackpotTxt = new TextMeshProUGUI[JackpotCount];
        jackpot = new Image[JackpotCount];
        // There are three fixed slots, jackpot1 to jackpot3, but the arrays hold only the first
        // JackpotCount entries.
        for (int i = 0; i < 3; i++)
        {
            if (i < JackpotCount)
            {
                jackpotTxt[i] = transform.Find<TextMeshProUGUI>("jackpot" + (i + 1) + "/TextMeshPro Text");
                jackpot[i] = transform.Find<Image>("jackpot" + (i + 1) + "/Text");
            }
            else
            {
                transform.Find<Transform>("jackpot" + (i + 1)).SetActive(false);
            }
        }
        for (int i = 0; i < JackpotCount; i++)
        {
            if (jackpot.Length > 0)
            {
                // The row is mJackpotType minus 3, and types 3 and below hide the image; type 9,
                // for example, loads "Grand" and "Major" for its two tiers.
                if (slotjackpots.mJackpotType - 3 < 1)
                {
                    jackpot[i].transform.SetActive(false);
                }
                else
                {
                    jackpot[i].sprite = Resources.Load<Sprite>("meta/images/Progressive/" + jackpotname[Mathf.Max(slotjackpots.mJackpotType - 3, 0), i]);
                }
            }
        }
    }

    protected override void DrawText()
    {
        // 서브 층에서 스패셜 잭팟으로 베팅했을 경우, 로비에서 싱글 잭팟 베팅 한 애들 잭팟 돌아야함.
        if (type == ProgressiveType.SINGLE_SINGLE)
        {
            // On this branch, the values the base Update computes into jackpotNow are not shown.
            for (int i = 0; i < JackpotCount; i++)
            {
                if (jackpotTxt.Length > 0)
                {
                    jackpotTxt[i].text = Util.ToNumber(LobbyLogic.instance.NowJackpotProgressive[slotjackpots.slotId - 1][i], -1);
                }
            }
        }
        else
        {
            for (int i = 0; i < JackpotCount; i++)
            {
                if (jackpotTxt.Length > 0)
                {
                    jackpotTxt[i].text = Util.ToNumber(jackpotNow[i], -1);
                }
            }
            // lobbyRoomType 0 stores into the normal table and any other value into the high-limit
            // one, at slotId - 1 and by reference.
            if (slotjackpots.lobbyRoomType == 0)
            {
                LobbyLogic.instance.NowNormalJackpotProgressive[slotjackpots.slotId - 1] = jackpotNow;
            }
            else
            {
                LobbyLogic.instance.NowHighLimitJackpotProgressive[slotjackpots.slotId - 1] = jackpotNow;
            }
        }
    }
}
