using UnityEngine;

/// <summary>
/// White mask over a button's image; TargetAmount 1 masks it fully, so the button looks inactive.
/// </summary>
public class WhiteMaskButton : MonoBehaviour
{
    public float TargetAmount;
}
