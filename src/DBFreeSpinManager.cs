/*
 * Runs the free-spin bonus intro and result sequences on timers that Update advances each frame.
 * BonusModeOn starts two intro tracks at once: a main track that switches from the close panel to
 * the open panel to the idle panel, and a sub-track that, after a prepare delay, shows the object
 * for 7, 10 or 15 free spins and hides it after its open, idle and close delays. BonusModeOff
 * starts the result track, which uses the same currTime field as the main intro track. The result
 * track shows the formatted free-win total while it is idle and hides every panel when it ends.
 * Other code reaches this component through the static instance set in Awake.
 */
using UnityEngine;
using TMPro;

#pragma warning disable 414
public class DBFreeSpinManager : MonoBehaviour {

	/// <summary>
	/// Main intro phases. Update handles only CLOSE and OPEN, so once the state reaches IDLE it
	/// stays there, with the idle panel showing, until the result track's final step hides it.
	/// </summary>
	enum BONUS_OPEN_STATE {
		NONE = -1,
		CLOSE,
		OPEN,
		IDLE
	}
    	/// <summary>
    	/// Phases of the free-spin count display. It moves from PREPARE to OPEN, IDLE and CLOSE,
    	/// then back to NONE, where Update does nothing.
    	/// </summary>
    	enum BONUS_OPEN_SUB_STATE {
		NONE = -1,//침묵
		PREPARE,
		OPEN,
		IDLE,//아이들 상태
		CLOSE//끝나는 상태
	}
	/// <summary>
	/// Phases of the win-result display that BonusModeOff starts. CLOSE ends at NONE after hiding
	/// both the result panels and the intro panels.
	/// </summary>
	enum BONUS_RESULT_STATE {
		NONE = -1,//침묵
		OPEN,//등장 하는 애니매이션
		IDLE,
		CLOSE//닫아주기
	}


	/// <summary>
	/// Set in Awake, so if more than one of these components exists, the last one to wake is the
	/// one other code reaches.
	/// </summary>
	public	static	DBFreeSpinManager	instance;

	[SerializeField]
	private		TextMeshPro			freeSpinWinAmountText;
	public		bool				bonusMode;
	[SerializeField]
	private		int					freeSpins;
	[SerializeField]
	private		GameObject closeBonusMode;
	[SerializeField]
	private		GameObject openBonusMode;
	[SerializeField]
	private		GameObject idleBonusMode;
	private		float					currTime;
				/// <summary>
				/// Stays NONE, so the main switch in Update does nothing, until BonusModeOn sets it
				/// to CLOSE.
				/// </summary>
				BONUS_OPEN_STATE	currOpenState           = BONUS_OPEN_STATE.NONE;
	[SerializeField]
	private		float					closeBonusModeTime		= 3f;
	[SerializeField]
	private		float					openBonusModeTime		= 3f;

	[SerializeField]
	GameObject freeSpins1;
	[SerializeField]
	GameObject freeSpins2;
	[SerializeField]
	GameObject freeSpins3;
	[SerializeField]
	private		float					freeSpinsPrepareTime	= 3f;
	[SerializeField]
	private		float					freeSpinsOpenTime		= 3f;
	[SerializeField]
	private		float					freeSpinsIdleTime		= 3f;
	[SerializeField]
	private		float					freeSpinsCloseTime		= 3f;
	private		float					currSubTime;
				BONUS_OPEN_SUB_STATE	currSubState			= BONUS_OPEN_SUB_STATE.NONE;
	[SerializeField]
	private		GameObject				openBonusModeResult;
	[SerializeField]
	private		GameObject				idleBonusModeResult;
	[SerializeField]
	private		GameObject				closeBonusModeResult;
	[SerializeField]
	private		float					openBonusModeResultTime	= 3f;
	[SerializeField]
	private		float					idleBonusModeResultTime	= 3f;
	[SerializeField]
	private		float					closeBonusModeResultTime= 3f;
				BONUS_RESULT_STATE		currResultState			= BONUS_RESULT_STATE.NONE;
				byte					nPlayCount;


	void Awake() {
		instance	= this;
	}
	public void ClearFreeSpin() {
		bonusMode = false;
		freeSpinWinAmountText.text = string.Empty;
        freeSpinWinAmountText.text = string.Empty;
        freeSpinWinAmountText.gameObject.SetActive(false);
	}
	void FreeSpinBoardCountOn() {
		currTime = 0f;
	}

	public void FreeSpinBoardCountOff() {
	}

	/// <summary>
	/// Resets both the main timer and the sub timer; the sub-state PREPARE runs alongside the CLOSE
	/// panel.
	/// </summary>
	public void BonusModeOn() {
		bonusMode = true;
		currTime = 0f;
		// Only the close panel is visible at first; Update swaps in the open panel after
		// closeBonusModeTime seconds.
		currOpenState = BONUS_OPEN_STATE.CLOSE;
		closeBonusMode.SetActive(true);
		openBonusMode.SetActive(false);
		idleBonusMode.SetActive(false);
		currSubTime = 0f;
		currSubState = BONUS_OPEN_SUB_STATE.PREPARE;
	}
	public void BonusModeOff() {
		Sound.ChangeVolume(0);
		bonusMode = false;
		currTime = 0f;
		currResultState = BONUS_RESULT_STATE.OPEN;
		// The cast requires the active slot manager to be a DragonBallSlotManager; any other type
		// throws InvalidCastException here.
		GameManager.SoundPlay(((DragonBallSlotManager)BaseSlotManager.a).SOUND_FREESPIN_END);
		openBonusModeResult.SetActive(true);
		idleBonusModeResult.SetActive(false);
		closeBonusModeResult.SetActive(false);
	}
	public void SetFreeSpins(int FreeSpins){
		freeSpins = FreeSpins;
	}
	public int GetFreeSpins(){
		return freeSpins;
	}
	void ShowWinAmountText(){
		freeSpinWinAmountText.gameObject.SetActive (true);
		// The format adds thousands separators and always keeps at least one digit. For example,
		// 1234567 shows as "1,234,567" and 0 shows as "0".
		freeSpinWinAmountText.text = string.Format ("{0:##,##0}", BaseSlotManager.a.GetFreeWins ());
	}
	void Update() {
		switch (currOpenState) {
		case BONUS_OPEN_STATE.CLOSE:
			currTime += Time.deltaTime;
			if (currTime >= closeBonusModeTime) {
				currTime = 0;
				currOpenState = BONUS_OPEN_STATE.OPEN;
				closeBonusMode.SetActive (false);
				openBonusMode.SetActive (true);
				idleBonusMode.SetActive (false);
			}
			break;

			case BONUS_OPEN_STATE.OPEN:
				currTime += Time.deltaTime;
				if (currTime >= openBonusModeTime) {
					currTime = 0;
					currOpenState = BONUS_OPEN_STATE.IDLE;
					closeBonusMode.SetActive (false);
					openBonusMode.SetActive (false);
					idleBonusMode.SetActive (true);
				}
			break;
		}

		// The sub-state advances on its own, so it goes on after the main state leaves CLOSE.
		switch (currSubState) {
		case BONUS_OPEN_SUB_STATE.NONE:
			break;

		case BONUS_OPEN_SUB_STATE.PREPARE:
			currSubTime += Time.deltaTime;
			Invoke ("PalySoundbonusOpenDoorSound", 0.3f);
			// With the default freeSpinsPrepareTime of 3, the count object appears about three
			// seconds after BonusModeOn.
			if (currSubTime >= freeSpinsPrepareTime) {
				currSubTime = 0;
				currSubState = BONUS_OPEN_SUB_STATE.OPEN;
				// Only the counts 7, 10 and 15 have objects. Any other freeSpins value moves the
				// sub-state on without showing anything.
				switch (freeSpins) {
					case 7:
						// Turning the object off and then on makes Unity run its disable and
						// enable callbacks again, so it restarts even if it was already active.
						freeSpins1.SetActive(false);
						freeSpins1.SetActive(true);
						break;

					case 10:
						freeSpins2.SetActive(false);
						freeSpins2.SetActive(true);
						break;

					case 15:
						freeSpins3.SetActive(false);
						freeSpins3.SetActive(true);
						break;
				}
			}
			break;

		case BONUS_OPEN_SUB_STATE.OPEN:
			currSubTime += Time.deltaTime;
			if (currSubTime >= freeSpinsOpenTime) {
				currSubTime = 0;
				currSubState = BONUS_OPEN_SUB_STATE.IDLE;
					
				nPlayCount = 0;
			}
			break;

		case BONUS_OPEN_SUB_STATE.IDLE:
			currSubTime += Time.deltaTime;
			if (currSubTime >= freeSpinsIdleTime) {
				currSubTime = 0;
				currSubState = BONUS_OPEN_SUB_STATE.CLOSE;
			}
			break;

		case BONUS_OPEN_SUB_STATE.CLOSE:
			currSubTime += Time.deltaTime;
			if (currSubTime >= freeSpinsCloseTime) {
				currSubTime = 0f;
				currSubState = BONUS_OPEN_SUB_STATE.NONE;
				// This uses the same freeSpins mapping as PREPARE. If SetFreeSpins changes the
				// value in between, a different object is hidden than the one that was shown.
				switch (freeSpins) {
				case 7:
					freeSpins1.SetActive (false);
					break;

				case 10:
					freeSpins2.SetActive (false);
					break;

				case 15:
					freeSpins3.SetActive (false);
					break;
				}
			}
			break;
		}

		switch (currResultState) {
		case BONUS_RESULT_STATE.OPEN:
			currTime += Time.deltaTime;
			if (currTime >= openBonusModeResultTime) {
				currTime = 0;
				currResultState = BONUS_RESULT_STATE.IDLE;
				openBonusModeResult.SetActive (false);
				idleBonusModeResult.SetActive (true);
				closeBonusModeResult.SetActive (false);
				// The win text appears 0.1 seconds after the idle result panel, and
				// ShowWinAmountText reads the current free-win total at that moment.
				Invoke ("ShowWinAmountText", 0.1f);
			}
			break;

		case BONUS_RESULT_STATE.IDLE:
			currTime += Time.deltaTime;
			if (currTime >= idleBonusModeResultTime) {
				currTime = 0;
				currResultState = BONUS_RESULT_STATE.CLOSE;
				openBonusModeResult.SetActive (false);
				idleBonusModeResult.SetActive (false);
				closeBonusModeResult.SetActive (true);
				// The win text is hidden as soon as the closing result panel appears.
				freeSpinWinAmountText.gameObject.SetActive (false);
			}
			break;

		case BONUS_RESULT_STATE.CLOSE:
			currTime += Time.deltaTime;
			if (currTime >= closeBonusModeResultTime) {
				currTime = 0f;
				currResultState = BONUS_RESULT_STATE.NONE;
				openBonusModeResult.SetActive (false);
				idleBonusModeResult.SetActive (false);
				closeBonusModeResult.SetActive (false);
				// The intro panels are hidden here as well, which ends the main track's IDLE panel
				// that nothing else turns off.
				closeBonusMode.SetActive (false);
				openBonusMode.SetActive (false);
				idleBonusMode.SetActive (false);
			}
			break;
		}
	}
}
