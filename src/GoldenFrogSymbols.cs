/*
 * Adds a jackpot overlay to a reel symbol. When the symbol is flagged as a jackpot, its own
 * animator follows the symbol's idle, prize and blur actions. Being triggered flags the symbol;
 * Awake clears the flag.
 */
using UnityEngine;
public class GoldenFrogSymbols : BaseSymbol
{

	[SerializeField] private GameObject JackpotSym;
	[SerializeField] private Animator JackpotSymAnim;

	public bool isJackpotSymbol;

	void Awake()
	{
		isJackpotSymbol = false;
	}

	public void SetIsJackpotSymbol(bool jackpot)
	{
		isJackpotSymbol = jackpot;
		JackpotSym.SetActive(jackpot);
		if(jackpot)
		JackpotSymAnim.Play("Jackpot");
	}

	/// <summary>
	/// The overlay animation restarts from time 0 for the matching action, and then the base symbol
	/// handles the action as usual.
	/// </summary>
	public override void ChangeSymbolAction(BaseSymbol.Symbol_Action action)
	{
		if(isJackpotSymbol)
		{
		switch(action)
		{
			case Symbol_Action.Idle:
			JackpotSymAnim.Play("Jackpot",0,0f);break;
			case Symbol_Action.Prize:
			JackpotSymAnim.Play("Jackpot_01",0,0f);break;
			case Symbol_Action.Blur:
			JackpotSymAnim.Play("Jackpot_Blur",0,0f);	break;
		}
		}
		base.ChangeSymbolAction(action);
	}
	/// <summary>
	/// Index and reel number are ignored; any trigger turns on the jackpot overlay.
	/// </summary>
	public override void SetOnTrigger(int index, int reelNum)
	{
		SetIsJackpotSymbol(true);
	}

	public void JackpotNoHit()
	{
		if(isJackpotSymbol)
			JackpotSymAnim.Play("Jackpot_Hit",0,0f);
	}
}
