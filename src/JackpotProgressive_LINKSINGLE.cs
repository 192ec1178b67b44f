/*
 * Shows jackpot tier labels whose amounts come from LobbyLogic rather than from this component's
 * own ramp. SetUI finds one text and one name image per tier, hides unused slots and picks each
 * name sprite from jackpotname. DrawText, called from the base Update, copies this slot's
 * NowJackpotProgressive values from the lobby into the texts.
 */
using PRIVORA.Data;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class JackpotProgressive_LINKSINGLE : JackpotProgressive
{
    [SerializeField]
    private TextMeshProUGUI[] jackpotTxt;
    private Image[] jackpot;   // 잭팟 추첨에 참여하고 있는 잭팟 하이라이트 처리 용

    protected override void SetUI()
    {
        jackpotTxt = new TextMeshProUGUI[JackpotCount];
        jackpot = new Image[JackpotCount];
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
                // Types 3 and below get no name image; type 5, for example, uses row 2 and loads
                // the "Mega", "Maxi" and "Major" sprites for its three tiers.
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
        for (int i = 0; i < JackpotCount; i++)
        {
            if (jackpotTxt.Length > 0)
            {
                // The lobby entry at slotId - 1 must hold at least JackpotCount values.
                jackpotTxt[i].text = Util.ToNumber(LobbyLogic.instance.NowJackpotProgressive[slotjackpots.slotId - 1][i], -1);
            }
        }
    }
}
