/*
 * Inspector-filled holder for two arrays of extra-reel animation objects.
 */
using UnityEngine;

public class PandaExtraEffect : MonoBehaviour
{
    public GameObject[] ExtraDelayAni;
    public GameObject[] ExtraNonPrize;
}
