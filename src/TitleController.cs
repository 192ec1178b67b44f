using UnityEngine;
using UnityEngine.UI;

public class TitleController : MonoBehaviour
{
    public string titleSound;


    // Use this for initialization
    void Start()
    {
        // Runs once before the first frame; titleSound is public, so it can be set in the
        // Inspector.
        Sound.PlayBg(titleSound, true);
    }

    // Update is called once per frame
    void Update()
    {

    }

}
