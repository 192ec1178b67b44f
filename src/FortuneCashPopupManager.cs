/*
 * Builds a popup grid of symbols and keeps the per-column bet texts in step with the slot
 * manager's SymbolBet. InitPopupSymbols creates the symbols, records the popup's position, and
 * refreshes everything. UpdateSymbols regenerates the symbol numbers and the credit and bet texts,
 * either for every column or for one column. Show and Close never deactivate the popup: they move
 * it back to its recorded position or 1000 units to the right, and m_isPopup records which.
 * FortuneCashSlotMachine checks IsPopup so that a bet tap on a hidden popup only reopens it.
 */
using UnityEngine;
using TMPro;

#pragma warning disable 414
public class FortuneCashPopupManager : Singleton<FortuneCashPopupManager> {

	private Canvas				myCanvas;
	[SerializeField]
	private GameObject			m_PopupObject;
	[SerializeField]
	private Transform			m_SymbolParents;
	[SerializeField]
	private BaseSymbol			m_SymbolObject;
	[SerializeField]
	private TextMeshPro[]		m_CreditsText;
	[SerializeField]
	private FortuneCashBetText[]	m_BetTexts;
	[SerializeField]
	private float				m_Row;
	[SerializeField]
	private float				m_Col;
	[SerializeField]
	private float				m_Width;
	[SerializeField]
	private float				m_Height;

	private Vector3				VectorOrigin;
	/// <summary>
	/// The array is fixed at 5 by 3, so m_Col and m_Row must not be greater than 5 and 3.
	/// </summary>
	private BaseSymbol[,]		m_ShowSymbol = new BaseSymbol[5, 3];
	private bool				m_isPopup = true;

	void Start()
	{
		myCanvas = transform.GetComponent<Canvas>();
		if (GameObject.Find("SlotCamera") != null)
			myCanvas.worldCamera = GameObject.Find("SlotCamera").GetComponent<Camera>();
	}

	public void InitPopupSymbols()
	{
		for (int i = 0; i < m_Col; ++i)
		{
			for (int j = 0; j < m_Row; ++j)
			{
				m_ShowSymbol[i, j] = Instantiate(m_SymbolObject);
				m_ShowSymbol[i, j].transform.parent = m_SymbolParents;
				// The offsets centre the grid on its parent. For example, column 0, row 0 sits at
				// (-2 × width, -1 × height), and column 2, row 1 sits at the origin.
				m_ShowSymbol[i, j].transform.localPosition = new Vector3((i-2) * m_Width, (j-1) * m_Height, 0);
				m_ShowSymbol[i, j].transform.localScale = new Vector3(0.87f, 0.87f, 0.87f);

				m_ShowSymbol[i, j].InitSymbol();
				((FortuneCashSymbol)m_ShowSymbol[i, j]).PopupInitSymbol();

				// Each symbol's index combines its column and row. For example, column 2, row 1
				// gets 2 × 10 + 1 + 1 = 22.
				m_ShowSymbol[i, j].ChangeSymbolIndex(i * 10 + j + 1);
				m_ShowSymbol[i, j].gameObject.SetActive(true);
			}
		}

		// Show and Close use this position, so InitPopupSymbols has to run before either of them.
		VectorOrigin = m_PopupObject.transform.position;
		m_isPopup = true;
		UpdateSymbols();
	}

	public void UpdateSymbols()
	{
		for (int i = 0; i < m_Col; ++i)
		{
			for (int j = 0; j < m_Row; ++j)
			{
				((FortuneCashSymbol)m_ShowSymbol[i,j]).SymbolNumberGen(null);
			}
		}
		SetCreditText();
	}

	public void UpdateSymbols(int col)
	{
		for (int j = 0; j < m_Row; ++j)
		{
			((FortuneCashSymbol)m_ShowSymbol[col, j]).SymbolNumberGen(null);
		}
		SetCreditText();
	}

	public bool IsPopup()
	{
		return m_isPopup; 
	}
	public void Show()
	{
		m_isPopup = true;
		m_PopupObject.transform.position = VectorOrigin;
		UpdateSymbols();
	}

	public void Close()
	{
        BaseSlotManager.a.ResetInactivityWarning();
        m_isPopup = false;
        m_PopupObject.transform.position = new Vector3(VectorOrigin.x + 1000, VectorOrigin.y, VectorOrigin.z);
	}

	public void SetCreditText()
	{
		for (int i = 0; i < m_CreditsText.Length; ++i)
		{
			// This reads SymbolBet and m_BetTexts at the same index, so neither can be shorter
			// than m_CreditsText.
			m_CreditsText[i].text = ((FortuneCashSlotManager)BaseSlotManager.a).SymbolBet[i].ToString();
			m_BetTexts[i].SetText(((FortuneCashSlotManager)BaseSlotManager.a).SymbolBet[i]);
		}
	}

}
