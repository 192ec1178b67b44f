/*
 * Drives the highlight backgrounds of five slot reels: green and red speed-reel backgrounds, which
 * play a sound when shown, and extra-reel backgrounds, which do not. Other code fills speedReel
 * with a state per reel, and StartSpeedReel, isExistSpeedReel and isExistSpinAgain read it.
 * ClearAll resets the states and hides the speed-reel backgrounds, while HideExtraBGAll handles
 * the extra ones. Other scripts reach it through the static instance set in Awake.
 */
using UnityEngine;

public class SpeedReelManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it holds the most recently awakened instance.
    /// </summary>
    public static SpeedReelManager instance;
    [SerializeField]
    GameObject[] speedReelGreenBG;
    [SerializeField]
    GameObject[] speedReelRedBG;
    [SerializeField]
    GameObject[] extraReelGreenBG;
    [SerializeField]
    GameObject[] extraReelRedBG;
    /// <summary>
    /// Within this class it is only written by ClearAll, which sets it to zero.
    /// </summary>
    public int scatterCount;

    //0 : 준비상태
    //1: 60%온 Chance!
    //2:Spin Again!
    public int[] speedReel;

    [SerializeField] AudioClip audioClipDelaySound2;
    [SerializeField] AudioClip audioClipDelaySound3;
    AudioSource audio;
    private void Awake()
    {
        instance = this;
        // With five slots, the methods that index [4] rely on the serialized arrays also holding
        // at least five objects.
        speedReel = new int[5];

        // The AudioSource has to be on the same GameObject; the Show methods call audio.Play on
        // it.
        audio = GetComponent<AudioSource>();
    }
    //초록색 배경 켜고 끄기
    public void ShowSpeedReelGreenBG0()
    {
        speedReelGreenBG[0].SetActive(true);
        audio.Play();

    }
    public void ShowSpeedReelGreenBG1()
    {
        speedReelGreenBG[1].SetActive(true);
        audio.Play();
    }
    public void ShowSpeedReelGreenBG2()
    {
        speedReelGreenBG[2].SetActive(true);
        audio.Play();
    }
    /// <summary>
    /// With 0 the default clip plays at once; with 0.5, PlayDelaySound2 runs 0.5 seconds later
    /// through Invoke and plays its own clip.
    /// </summary>
    public void ShowSpeedReelGreenBG3(float SoundDelayTime = 0)
    {
        speedReelGreenBG[3].SetActive(true);
        if (SoundDelayTime == 0)
            audio.Play();
        else
            Invoke(nameof(PlayDelaySound2), SoundDelayTime);
    }
    void PlayDelaySound2()
    {
        // PlayOneShot lets this clip overlap whatever the source is already playing.
        audio.PlayOneShot(audioClipDelaySound2);
    }
    public void ShowSpeedReelGreenBG4(float SoundDelayTime = 0)
    {
        speedReelGreenBG[4].SetActive(true);
        if (SoundDelayTime == 0)
            audio.Play();
        else
            Invoke(nameof(PlayDelaySound3), SoundDelayTime);
    }
    void PlayDelaySound3()
    {
        audio.PlayOneShot(audioClipDelaySound3);
    }
    public void HideSpeedReelGreenBG0()
    {
        speedReelGreenBG[0].SetActive(false);
    }
    public void HideSpeedReelGreenBG1()
    {
        speedReelGreenBG[1].SetActive(false);
    }
    public void HideSpeedReelGreenBG2()
    {
        speedReelGreenBG[2].SetActive(false);
    }
    public void HideSpeedReelGreenBG3()
    {
        speedReelGreenBG[3].SetActive(false);
    }
    public void HideSpeedReelGreenBG4()
    {
        speedReelGreenBG[4].SetActive(false);
    }

    //주황색 배경 켜고 끄기
    public void ShowSpeedReelRedBG0()
    {
        speedReelRedBG[0].SetActive(true);
        audio.Play();
    }
    public void ShowSpeedReelRedBG1()
    {
        speedReelRedBG[1].SetActive(true);
        audio.Play();
    }
    public void ShowSpeedReelRedBG2()
    {
        speedReelRedBG[2].SetActive(true);
        audio.Play();
    }
    public void ShowSpeedReelRedBG3()
    {
        speedReelRedBG[3].SetActive(true);
        audio.Play();
    }
    public void ShowSpeedReelRedBG4()
    {
        speedReelRedBG[4].SetActive(true);
        audio.Play();
    }
    public void HideSpeedReelRedBG0()
    {
        speedReelRedBG[0].SetActive(false);
    }
    public void HideSpeedReelRedBG1()
    {
        speedReelRedBG[1].SetActive(false);
    }
    public void HideSpeedReelRedBG2()
    {
        speedReelRedBG[2].SetActive(false);
    }
    public void HideSpeedReelRedBG3()
    {
        speedReelRedBG[3].SetActive(false);
    }
    public void HideSpeedReelRedBG4()
    {
        speedReelRedBG[4].SetActive(false);
    }

    //전부 끄기.
    public void HideAll()
    {
        //초록색을 다끄기
        for (int i = 0; i < speedReelGreenBG.Length; i++)
        {
            // Unassigned slots are skipped here; HideExtraBGAll has no such check.
            if (speedReelGreenBG[i] != null)
                speedReelGreenBG[i].SetActive(false);
        }
        //주황색을 다끄기
        for (int i = 0; i < speedReelRedBG.Length; i++)
        {
            if (speedReelRedBG[i] != null)
                speedReelRedBG[i].SetActive(false);
        }
    }

    /// <summary>
    /// Only the fifth reel is acted on: with speedReel {0,0,0,0,2}, red background 4 is shown and
    /// the sound plays, while states 1 or 2 on other reels do nothing here.
    /// </summary>
    public void StartSpeedReel()
    {
        for (int i = 0; i < speedReel.Length; i++)
        {
            if (i == 4)
            {
                if (speedReel[i] == 1 || speedReel[i] == 2)
                {

                    speedReelRedBG[i].SetActive(true);

                    audio.Play();

                }

            }

        }

    }

    //초기화
    public void ClearAll()
    {
        scatterCount = 0;
        for (int i = 0; i < speedReel.Length; i++)
        {
            speedReel[i] = 0;
        }
        // The extra-reel backgrounds are not touched; HideExtraBGAll clears those.
        HideAll();
    }
    //스피드릴이 나와있는지 유무
    public bool isExistSpeedReel()
    {
        for (int i = 0; i < speedReel.Length; i++)
        {
            // Returns at the first reel in state 1 or 2; {0,1,0,0,0} returns true at index 1.
            if (speedReel[i] == 1 || speedReel[i] == 2)
            {
                return true;
            }

        }
        return false;
    }
    //5번쨰가 스핀어게인인지 유무
    public bool isExistSpinAgain()
    {

        // Only the fifth reel can report Spin Again; state 2 on other reels is ignored.
        if (speedReel[4] == 2)
        {
            return true;
        }
        return false;
    }
    //------------------------------------------------------------------------------------------
    //보라색 배경 켜고 끄기
    public void ShowExtraReelGreenBG0()
    {
        // Unlike the speed-reel Show methods, the extra-reel ones play no sound.
        extraReelGreenBG[0].SetActive(true);
    }
    public void ShowExtraReelGreenBG1()
    {
        extraReelGreenBG[1].SetActive(true);
    }
    public void ShowExtraReelGreenBG2()
    {
        extraReelGreenBG[2].SetActive(true);
    }
    public void ShowExtraReelGreenBG3()
    {
        extraReelGreenBG[3].SetActive(true);
    }
    public void ShowExtraReelGreenBG4()
    {
        extraReelGreenBG[4].SetActive(true);
    }
    public void HideExtraReelGreenBG0()
    {
        extraReelGreenBG[0].SetActive(false);
    }
    public void HideExtraReelGreenBG1()
    {
        extraReelGreenBG[1].SetActive(false);
    }
    public void HideExtraReelGreenBG2()
    {
        extraReelGreenBG[2].SetActive(false);
    }
    public void HideExtraReelGreenBG3()
    {
        extraReelGreenBG[3].SetActive(false);
    }
    public void HideExtraReelGreenBG4()
    {
        extraReelGreenBG[4].SetActive(false);
    }

    //분홍색 배경 켜고 끄기
    public void ShowExtraReelRedBG0()
    {
        extraReelRedBG[0].SetActive(true);
    }
    public void ShowExtraReelRedBG1()
    {
        extraReelRedBG[1].SetActive(true);
    }
    public void ShowExtraReelRedBG2()
    {
        extraReelRedBG[2].SetActive(true);
    }
    public void ShowExtraReelRedBG3()
    {
        extraReelRedBG[3].SetActive(true);
    }
    public void ShowExtraReelRedBG4()
    {
        extraReelRedBG[4].SetActive(true);
    }
    public void HideExtraReelRedBG0()
    {
        extraReelRedBG[0].SetActive(false);
    }
    public void HideExtraReelRedBG1()
    {
        extraReelRedBG[1].SetActive(false);
    }
    public void HideExtraReelRedBG2()
    {
        extraReelRedBG[2].SetActive(false);
    }
    public void HideExtraReelRedBG3()
    {
        extraReelRedBG[3].SetActive(false);
    }
    public void HideExtraReelRedBG4()
    {
        extraReelRedBG[4].SetActive(false);
    }
    //전부 끄기.
    public void HideExtraBGAll()
    {
        //초록색을 다끄기
        for (int i = 0; i < extraReelGreenBG.Length; i++)
        {
            extraReelGreenBG[i].SetActive(false);
        }
        //주황색을 다끄기
        for (int i = 0; i < extraReelRedBG.Length; i++)
        {
            extraReelRedBG[i].SetActive(false);
        }
    }
}
