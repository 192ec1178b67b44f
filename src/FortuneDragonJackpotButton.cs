/*
 * A jackpot button whose Interactable setter tints both button images and every text sprite white
 * when enabled and grey when disabled, then stores the flag.
 */
using UnityEngine;

public class FortuneDragonJackpotButton : SweetieGangxiButtons
{

    /// <summary>
    /// Every entry must be non-null, because the setter recolors all of them.
    /// </summary>
    public SpriteRenderer[] ButtonText;
    public override bool Interactable
    {
        get
        {
            return m_interactable;
        }
        set
        {
            if (value)
            {
                UpButtonImage.GetComponent<SpriteRenderer>().color = Color.white;
                DownButtonImage.GetComponent<SpriteRenderer>().color = Color.white;
                for (int i = 0; i < ButtonText.Length; i++)
                {
                    ButtonText[i].color = Color.white;
                }
            }
            else
            {
                UpButtonImage.GetComponent<SpriteRenderer>().color = Color.grey;
                DownButtonImage.GetComponent<SpriteRenderer>().color = Color.grey;
                for (int i = 0; i < ButtonText.Length; i++)
                {
                    ButtonText[i].color = Color.grey;
                }

            }

            m_interactable = value;
        }
    }
}
