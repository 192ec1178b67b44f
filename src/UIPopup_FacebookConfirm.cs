/*
 * Gives the final confirmation for switching to the previous Facebook account. Yes stores the id
 * under the "FacebookId" PlayerPrefs key and resets the game, while No or close logs out of
 * Facebook and closes.
 */
using PRIVORA.Data;
using UnityEngine;
using UnityEngine.UI;

public class UIPopup_FacebookConfirm : UIPopup
{
    public Text preLevel;
    public Text preCoin;

    private string FacebookId;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void Init(params object[] obj)
    {
        base.Init(null);

        preLevel.text = obj[0] as string;
        preCoin.text = obj[1] as string;
        FacebookId = obj[2] as string;
    }

    public void OnClickYes()
    {
        // The id is written before the reset so it is stored when the game starts again.
        PlayerPrefs.SetString("FacebookId", FacebookId);
        GameManager.ResetGame();
    }

    public void OnClickNo()
    {
        FacebookManager.instance.FBLogOut();
        Close();
    }

    public void OnClickClose()
    {
        FacebookManager.instance.FBLogOut();
        Close();
    }
}
