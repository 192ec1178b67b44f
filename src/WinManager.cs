/*
 * Shows a tiered big-win celebration. ShowBigWin saves the current background music, plays a win
 * track and the tier animation, and starts a coin counter that Update advances each frame. The
 * tier is clamped to at most three, and it sets the animation, the track name and a run length of
 * two seconds per tier. When that time is up, FadeStopBtn fades the music and hides the stop
 * button. Stop snaps the counter to the target, plays the done animation, waits, restores the
 * saved music and volume, then deactivates the object; it is the only path that clears the showing
 * flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinManager : MonoBehaviour
{
	public static WinManager instance;
	public float lastSkiptime;
	
    public float Wowtime = 2;
    public float WowDonetime = 2;
    public float Awesometime = 4;
    public float AwesomeDonetime = 2;
    public float Lengendarytime = 6;
    public float LengendaryDonetime = 2;
	/// <summary>
	/// Set by ShowBigWinByLevel from the tier's Done time, and used by DoStop only when skip is on.
	/// </summary>
	[HideInInspector] public float lastDelaytime = 2;

	[SerializeField] private Text bigWinText;
	[SerializeField] private GameObject bigWinTextBG;
	public Transform StopButton;
	
	private bool stop;
	private float currStopTime;
	
	private bool show;
	private float currTotalTime;
	private float currTime;

	private int bigWinNo;
	private int currBigWinNo;

	private float duration;
	private float perTime;

	private bool textShowFlag;
	private float currTextTime;
	private float textTime;
	private float textDuration;

	private long startCoin;
	private long targetCoin;
	private long currCoin;

	private const string SOUND_BIGWIN = "bigwin_";

	private Animator animator;

	private void Awake()
	{
		instance = this;
		animator = GetComponent<Animator>();
		gameObject.SetActive(false);
		bigWinTextBG.SetActive( false );
	}
	
	private void StartBigWin(int BigWinNo, float Duration, float PerTime, long StartCoin, long TargetCoin)
	{
		bigWinNo = BigWinNo;
		// Tier 2 gives 4 seconds; tier 5 is clamped to 3 and gives 6 seconds.
		duration = 2 * Mathf.Min(3, BigWinNo);

		perTime = PerTime;
		
		show = true;
		
		currTime = 0;
		currTotalTime = 0;

		currBigWinNo = 0;

		ShowBigWinByLevel();
	}

	private void StartBigWinText(int BigWinNo, float Duration, float PerTime, long StartCoin, long TargetCoin)
	{
		startCoin = StartCoin;
		targetCoin = TargetCoin;
		currCoin = startCoin;

		textShowFlag = true;
		textTime = 0f;
		currTextTime = 0;

		textDuration = 2 * Mathf.Min(3, BigWinNo);

		bigWinText.gameObject.SetActive(true);
	}

	public void ShowBigWin(int BigWinNo, float Duration, float PerTime, long StartCoin, long TargetCoin)
	{
		gameObject.SetActive(true);
		bigWinTextBG.SetActive( true );
		// Skipped while the jackpot track plays, which leaves the earlier saved name and volume
		// for DoStop to restore.
		if ( Sound.GetBgName () != "bgm_jackpot" ) {
			BaseSlotManager.a.PreBgName = Sound.GetBgName();
			if ( !BaseSlotManager.a.IsMutableBGM || BaseSlotManager.a.IsFreeSpinMode ) {
				BaseSlotManager.a.PreBgVolume = Sound.GetBgVolume();
			} else {
				// With mutable BGM outside free spins, the music is restored at zero volume.
				BaseSlotManager.a.PreBgVolume = 0f;
			}
		}

		if ( BaseSlotManager.a.SOUND_BIGWIN.IsNullOrEmpty() ) {
			// Tier 2 plays "bigwin_2"; a slot-specific sound replaces the tiered track.
			Sound.PlayBg( SOUND_BIGWIN + Mathf.Min( 3,BigWinNo ).ToString(), true );
		} else {
			GameManager.SoundBg( BaseSlotManager.a.SOUND_BIGWIN, true );
		}

		StartBigWin(BigWinNo, Duration, PerTime, StartCoin, TargetCoin);
		StartBigWinText(BigWinNo, Duration, PerTime, StartCoin, TargetCoin);
	}

	public void HideAll()
	{
		animator.Play("Default");
	}

	public void Stop()
	{
		StartCoroutine(DoStop());
	}

	private IEnumerator DoStop()
	{
		Sound.StopBg();
		Extension.SetActive( StopButton, false );

		currCoin = targetCoin;
		bigWinText.text = string.Format("{0:##,##0}", currCoin);

		currStopTime = 0;
		stop = false;
		show = false;
		textShowFlag = false;

		animator.Play( Mathf.Min( 3, bigWinNo ).ToString() + "_Done" );

		// With skip on, the wait adds the tier's Done time, so the default is 2 + 1 = 3 seconds.
		yield return new WaitForSeconds(BaseSlotManager.a.bSkipEvent == false ? 1.0f : instance.lastDelaytime + 1);

		if (!string.IsNullOrEmpty(BaseSlotManager.a.PreBgName))
        {
			
			GameManager.SoundBg( BaseSlotManager.a.PreBgName, true );
			Sound.ChangeVolume(BaseSlotManager.a.PreBgVolume);
		}

		HideAll();
		
		bigWinTextBG.SetActive( false );
		gameObject.SetActive(false);
	}

	private void ShowBigWinByLevel()
	{
		// Any value other than 1 or 2, including zero, plays the legendary tier.
		if (bigWinNo == 1 )
        {
			animator.Play("01_Wow");
			lastDelaytime = WowDonetime;
		}
		else if (bigWinNo == 2)
        {
			animator.Play("02_Awesome");
			lastDelaytime = AwesomeDonetime;
		}
		else
        {
			animator.Play("03_Lengendary");
			lastDelaytime = LengendaryDonetime;
		}
		// Uses the same two-seconds-per-tier length as the counter, so the fade starts when the
		// count finishes.
		StartCoroutine( FadeStopBtn( Mathf.Min( 3, bigWinNo ) * 2f ) );
	}

	private IEnumerator FadeStopBtn( float fadetime )
    {
		yield return new WaitForSeconds( fadetime );
		StartCoroutine( FadeBGM() );
		Extension.SetActive( StopButton, false );
	}

	private void Update()
	{
		if (textShowFlag) {
			currTextTime += Time.deltaTime;;

			if (currTextTime >= textDuration) {
				currCoin = targetCoin;
				bigWinText.text = string.Format("{0:##,##0}", currCoin);

				currTextTime = 0;
				textShowFlag = false;
			} else {
				// Counts linearly: with start 1000, target 5000 and a 4 s duration, it shows
				// "2,000" at 1 s.
				currCoin = (long)(startCoin + (targetCoin - startCoin) * (currTextTime / textDuration));
				bigWinText.text = string.Format("{0:##,##0}", currCoin);
			}
		}
	}

	public bool NowShowBigWin()
	{
		return show;
	}

	public void OnClick_BtnStop()
	{
		// Clicks in any other button state are ignored.
		switch (SpinButton.instance.CurrentSpinButtonState)
        {
			case SpinButtonState.START_ENABLED:
				BaseSlotUI.a.OnSpinButton();
				break;
			case SpinButtonState.STOP_ENABLED:
				BaseSlotUI.a.OnSpinButton();
				break;
		}
	}

	private IEnumerator FadeBGM()
    {
		float volume = 1;
		
		// Volume falls by about 1.11 per second, so it reaches zero after roughly 0.9 seconds of
		// frames.
		while( volume > 0 )
        {
			volume -= Time.deltaTime / 0.9f;
			Sound.ChangeVolume( volume );
			yield return null;
		}

	}

}
