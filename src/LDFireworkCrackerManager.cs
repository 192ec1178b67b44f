/*
 * Coordinates the firework columns. fireCracker holds one flag per column, and a value of 1 means
 * wild. StartFireworkBurn lights every column and restarts the per-column timers. Update then
 * opens each column as wild or nothing once its fireworkDuration elapses, and CloseAll closes
 * every column according to the same flags.
 */
using UnityEngine;

public class LDFireworkCrackerManager : MonoBehaviour
{
    public static LDFireworkCrackerManager instance;
    public int[] fireCracker;

    [SerializeField]
    private LDFirework[] firework;
    
    [SerializeField]
    private float[] fireworkDuration;

    [SerializeField]
    private float[] fireworkTime;

    [SerializeField]
    private bool[] fireworkDone;

    private AudioSource audio;

    private void Awake()
    {
        instance = this;
        // Five entries, matching the five done flags Update checks; the serialized arrays need at
        // least as many entries as firework.
        fireCracker = new int[5];
        audio = GetComponent<AudioSource>();
    }

    public void ClearAll()
    {
        for (int i = 0; i < fireCracker.Length; i++)
        {
            fireCracker[i] = 0;
            // Indexes fireworkDone with fireCracker's range, so fireworkDone needs at least five
            // entries.
            fireworkDone[i] = false;
        }
    }

    public void HideAll()
    {
        for (int i = 0; i < firework.Length; i++)
        {
            firework[i].Hide();
        }
    }

    public void StartFireworkDown()
    {
        for (int i = 0; i < firework.Length; i++)
        {
            firework[i].Down();
        }
    }
	
    public void StartFireworkBurn()
    {
        audio.Play();
        for (int i = 0; i < firework.Length; i++)
        {
            // Resetting the timers and done flags here is what makes Update start counting again
            // for every column.
            fireworkTime[i] = 0f;
            fireworkDone[i] = false;
            firework[i].Burn();
        }
    }

    public void StartPrizeWild(int column)
    {
        firework[column].WildHit();
    }
    
    public void CloseNothing(int column)
    {
        firework[column].NothingClose();
    }

    public void CloseWild(int column)
    {
        firework[column].WildClose();
    }

    public void CloseAll()
    {
        for (int i = 0; i < firework.Length; i++)
        {
            // Any value other than 1 closes the column as nothing.
            if (fireCracker[i] == 1)
            {
                CloseWild(i);
            }
            else
            {
                CloseNothing(i);
            }
        }
    }
	
    void Update()
    {
        // Update idles once indices 0 to 4 have all fired.
        if (fireworkDone[0] && fireworkDone[1] && fireworkDone[2] && fireworkDone[3] && fireworkDone[4])
            return;

        for (int i = 0; i < firework.Length; i++)
        {
            if (!fireworkDone[i])
            {
                fireworkTime[i] += Time.deltaTime;
                // For example, with a duration of 1.5 the column opens on the first frame its time
                // reaches 1.5; setting done makes it fire only once per burn.
                if (fireworkTime[i] >= fireworkDuration[i])
                {
                    fireworkTime[i] = 0f;
                    fireworkDone[i] = true;

                    if (fireCracker[i] == 1)
                    {
                        firework[i].WildOpen();
                    }
                    else
                    {
                        firework[i].Nothing();
                    }
                }
            }
        }
    }
}
