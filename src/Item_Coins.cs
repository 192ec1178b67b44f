/*
 * Fills one row of the coin shop list from a product held by the buy popup, and passes taps on
 * that row back to the popup. Reload finds the popup on first use, asks it for the product at the
 * row index, and hides the row when none comes back; OnClick sends only the row index.
 */
using PRIVORA.Data;
using RenbeVik.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;

public class Item_Coins : InfinityBaseItem
{
    private GameObject m_Obj;
    public Image[] m_backgroundImage;
    public Image m_coinImage;

    public Text m_coinsText;

    public Text totalText;

    public Text percentText;

	[SerializeField]
    private Text m_priceText;

    public Image m_buttonImage;

    private UIPopup_Buy _popupBuy;

	private void Awake()
    {
        m_Obj = gameObject;
    }

    private void Init(int index)
    {
        int i = index;
        while (true)
        {
            if (i - 5 > 0)
            {
                i -= 5;
                continue;
            }
            else
                break;
        }
    }

	public override void Reload(InfinityScrollView _infinity, int _index)
	{
        if (null == _popupBuy)
        {
            _popupBuy = UIManager.Instance.GetPopupInst<UIPopup_Buy>();
        }

		base.Reload(_infinity, _index);

        Product item = _popupBuy.Get(_index);

        if (item == null)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        // Even rows show background 0 and odd rows background 1, e.g. index 3 enables [1] and
        // turns off [0].
        m_backgroundImage[_index % 2].SetActive(true);
        m_backgroundImage[(_index + 1) % 2].SetActive(false);

        // Thousands are grouped with no decimals, so base 1500 and bonus 300 read "1,500 + 300".
        m_coinsText.text = $"{item.BaseCoin:#,0} + {item.BonusCoin:#,0}";
        totalText.text = item.Coin.ToString ("= #,0");
        percentText.text = $"{item.BonusPercent:F0} %";
        m_priceText.text = item.Price.ToString("US$#,0.00");
	}

    public void OnClick()
    {
        _popupBuy.OnClick(Index);
    }
}
