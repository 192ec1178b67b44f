using UnityEngine;

/// <summary>
/// Holds one 4 by 5 grid that starts all zero; Start and Update do nothing.
/// </summary>
public class BeartifulGoddessOverlayManager : Singleton<BeartifulGoddessOverlayManager> {


    // [R][C] R - Round , C - COL
    public int[,] BGOverlays = new int[4, 5];

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
