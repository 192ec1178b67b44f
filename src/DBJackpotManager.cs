/*
 * Shows a jackpot popup when jackpotCount is between 5 and 9. Other code sets the public
 * jackpotCount and jackpotWin, then calls ShowJackpot, which turns on the matching jackpot object
 * and jackpotWinObj entry. It shows the formatted jackpotWin from 0.5 to 2.5 seconds after the
 * call. Update then runs the popup through its timed phases and calls Clear at the end. Clear
 * hides the text and the five jackpot objects, while the jackpotWinObj entries stay on until
 * CloseJackpotUI is called.
 */
using UnityEngine;
using TMPro;

#pragma warning disable 414
public class DBJackpotManager : MonoBehaviour {

	public enum JACKPOT_NO {
		JACKPOT5,
		JACKPOT6,
		JACKPOT7,
		JACKPOT8,
		JACKPOT9
	}
	
	enum STATE {
		NONE = -1,
		OPEN,
		IDLE,
		CLOSE
	}

	public	static	DBJackpotManager	instance;

	[SerializeField]
	GameObject	jackpot5;
	[SerializeField]
	GameObject	jackpot6;
	[SerializeField]
	GameObject	jackpot7;
	[SerializeField]
	GameObject	jackpot8;
	[SerializeField]
	GameObject	jackpot9;

	[SerializeField]
	float		openTime	= 2.26f;
	[SerializeField]
	float		idleTime	= 3f;
	[SerializeField]
	float		closeTime	= 2.42f;

	[SerializeField]
	TextMeshPro	jacktpotWinText;

	JACKPOT_NO	currJackpot;
	bool		aniStart;
	[SerializeField]
	private		GameObject[] jackpotWinObj;
	STATE		currState		= STATE.NONE;
	float		currTime;
	public		long		jackpotWin;
	public		int			jackpotCount;

	void Awake() {
		instance	= this;
	}

	public void Clear() {
		jacktpotWinText.gameObject.SetActive (false);
		jackpot5.SetActive(false);
		jackpot6.SetActive(false);
		jackpot7.SetActive(false);
		jackpot8.SetActive(false);
		jackpot9.SetActive(false);
	}
	public void CloseJackpotUI()
	{
		for (int i = 0; i < jackpotWinObj.Length; i++) {
			jackpotWinObj[i].SetActive (false);
		}
	}
	public bool ShowJackpot() {
		// Counts of 4 or less show nothing, and the false return tells the caller that no popup
		// started.
		if( jackpotCount <= 4 )		return false;

		Clear();
		aniStart	= true;
		currTime	= 0f;

		// The sequence starts at IDLE, skipping OPEN. With the defaults, the popup lasts idleTime
		// plus closeTime, 3 + 2.42 = 5.42 seconds, before Clear runs.
		currState = STATE.IDLE;

		switch( jackpotCount )
		{
		case 5 :	currJackpot = JACKPOT_NO.JACKPOT5;	break;
		case 6 :	currJackpot = JACKPOT_NO.JACKPOT6;	break;
		case 7 :	currJackpot = JACKPOT_NO.JACKPOT7;	break;
		case 8 :	currJackpot = JACKPOT_NO.JACKPOT8;	break;
		case 9 :	currJackpot = JACKPOT_NO.JACKPOT9;	break;
		}

        Invoke("ShowJackpotAmount", 0.5f);
		Invoke("HideJackpotAmount", 2.5f);
	

		GameManager.SoundPlay( ((DragonBallSlotManager)BaseSlotManager.a).SOUND_FREESPIN_POPUP );
		switch (currJackpot) {
		case JACKPOT_NO.JACKPOT5:
			jackpot5.SetActive(true);
			// jackpotWinObj needs at least five entries, indexed by jackpotCount minus 5.
			jackpotWinObj[0].SetActive (true);
			return true;
		
		case JACKPOT_NO.JACKPOT6:
			jackpot6.SetActive(true);
			jackpotWinObj[1].SetActive (true);
			return true;
		
		case JACKPOT_NO.JACKPOT7:
			jackpot7.SetActive(true);
			jackpotWinObj[2].SetActive (true);
			return true;
		
		case JACKPOT_NO.JACKPOT8:
			jackpot8.SetActive(true);
			jackpotWinObj[3].SetActive (true);
			return true;
		
		case JACKPOT_NO.JACKPOT9:
			jackpot9.SetActive(true);
			jackpotWinObj[4].SetActive (true);
			return true;
		}

		return false;
	}

    private void ShowJackpotAmount()
    {
        jacktpotWinText.gameObject.SetActive(true);
        jacktpotWinText.text = CoinToString(jackpotWin);
    }

    private void HideJackpotAmount()
    {
        jacktpotWinText.gameObject.SetActive(false);
    }

    string CoinToString(long coin) {
		// "#,0" adds group separators and keeps one digit. For example, 1500000 gives "1,500,000"
		// and 0 gives "0".
		return coin.ToString ("#,0");
	}

	void Update() {
		// Nothing advances unless ShowJackpot has started a sequence; the CLOSE step clears the
		// flag again.
		if (!aniStart) {
			return;
		}

		switch( currState )
		{
		case STATE.NONE :
			break;
		
		case STATE.OPEN :
			currTime += Time.deltaTime;
			if( currTime >= openTime )
			{
				currTime = 0;
				currState = STATE.IDLE;
			}
			break;

		case STATE.IDLE :
			currTime += Time.deltaTime;
			if( currTime >= idleTime )
			{
				currTime = 0;
				currState = STATE.CLOSE;
			}
			break;

		case STATE.CLOSE :
			currTime += Time.deltaTime;
			if( currTime >= closeTime )
			{
				currTime = 0;
				currState = STATE.NONE;
				aniStart	= false;

				Clear();
			}
			break;
		}
	}
}
