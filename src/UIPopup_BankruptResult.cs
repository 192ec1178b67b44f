using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown when the bankrupt spins run out: the coins they won together (the last spin's
/// bankrupt_acc_coin).
/// </summary>
public class UIPopup_BankruptResult : UIPopup
{
    protected override void Awake()
    {
        base.Awake();
        transform.Find("Dialog/Btn_OK").GetComponent<Button>().onClick.AddListener(Close);
    }

    public override void Init(params object[] args_)
    {
        base.Init(args_);
        transform.Find("Dialog/Coin").GetComponent<Text>().text = BaseSlotManager.instance.SpinResult.BankruptAccCoin.ToString("#,0");
    }
}
