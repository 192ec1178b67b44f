/*
 * Lets the player pick a free-spin multiplier of 8, 5 or 3 from three buttons. It stores the pick
 * on the slot manager and sends it over the network, and the reply goes to the free spin manager.
 * Enabling the panel starts a 30s timer that picks 5 if nothing has been selected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

public class MonkeyKingBonusSelectManager : MonoBehaviour
{
    [SerializeField]
    Button[] BonusButton;

    [SerializeField]
    Sprite[] BonusButtonSprite;

    [SerializeField]
    bool AutoSkip;
    const string SOUND_BONUS_BUTTON = "003_SFX_card_1";

    void ResetAnimation()
    {
        for (int j = 0; j < 3; j++)
        {
            BonusButton[j].interactable = true;
            BonusButton[j].GetComponent<Image>().sprite = BonusButtonSprite[j + 3];
        }
    }

    public void CloseThis()
    {
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        AutoSkip = false;
        StartCoroutine(SkipTimer());
    }
    public void SetBonus(int Multi)
    {
        GameManager.SoundPlay(SOUND_BONUS_BUTTON, false);


        ((MonkeyKingSlotManager)BaseSlotManager.Instance).UserSelectMultiply = Multi;
        int ButtonIndex = 0;
        // Buttons are ordered 8, 5, 3; any other value leaves ButtonIndex at 0.
        switch (Multi)
        {
            case 8: ButtonIndex = 0; break;
            case 5: ButtonIndex = 1; break;
            case 3: ButtonIndex = 2; break;
        };

        for(int i = 0; i < 3; i++)
        {
            BonusButton[i].interactable = false;
            if(i != ButtonIndex)
            {
                // Unchosen buttons take the sprite at their own index; indices 3 to 5 hold the
                // sprites restored by ResetAnimation and SetButtonOriginally.
                BonusButton[i].GetComponent<Image>().sprite = BonusButtonSprite[i];
            }
        }
        
        // AutoSkip is still false during the timeout's own SetBonus(5) call, so the automatic pick
        // is sent too; only later calls skip the request.
        if (!AutoSkip)
        {
            NetworkManager.instance.SelectBonus("ABCD-HIJK-9ABC-DEFHIJKLMN", ButtonIndex, (JToken jData) => {
                MonkeyKingFreeSpinManager.Instance.HandleSelectBonus(jData);
            });
            return;
        }
    }

    IEnumerator SkipTimer()
    {
        float Timer = 0;

        // Coroutines stop when the object is deactivated, so CloseThis also stops this timer.
        while (!((MonkeyKingSlotManager)BaseSlotManager.Instance).Selected)
        {
            Timer += Time.deltaTime;
            if (Timer > 30f)
            {
                SetBonus(5);
                break;
            }
            yield return null;
        }
        AutoSkip = Timer > 30f;
    }

    IEnumerator SetButtonOriginally()
    {
        yield return new WaitForSeconds(0.5f);
        for (int j = 0; j < 3; j++)
        {
            BonusButton[j].interactable = true;
            BonusButton[j].GetComponent<Image>().sprite = BonusButtonSprite[j + 3];
        }
    }
}
