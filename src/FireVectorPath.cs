using UnityEngine;

/// <summary>
/// The points of one path a Lion Dancing jackpot trigger flies along, set in the Inspector.
/// </summary>
[System.Serializable]
public class FireVectorPath
{
    public Vector3[] Path;
}
