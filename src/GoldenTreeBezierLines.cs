/*
 * Draws in the editor, and samples at run time, a quadratic Bezier curve. It starts at this
 * transform, is pulled toward its first child, and ends at TreeObject.
 */
using UnityEngine;

public class GoldenTreeBezierLines : MonoBehaviour
{
	[SerializeField] private Transform TreeObject;
	[SerializeField] private Vector3[] Lines = new Vector3[30];

	void OnDrawGizmos ()
	{
		for(int i =0; i<Lines.Length; i++)
		{
			// Samples t = i/N, so with 30 points the last drawn point is at t = 29/30, just short
			// of TreeObject.
			Lines[i] = GetPoint(transform, transform.GetChild(0), TreeObject.position, (float)i / Lines.Length);
			if(i != 0)
			{
			Gizmos.color = Color.white;
			Gizmos.DrawLine(Lines[i-1] , Lines[i]);
			}
		}
	}

	public Vector3 GetLinePoint(float t)
	{
		return GetPoint( transform, transform.GetChild(0), TreeObject.position, t);
	}

	/// <summary>
	/// Standard quadratic Bezier with t clamped to 0..1. At t = 0.5 the weights are 0.25, 0.5 and
	/// 0.25 for p0, p1 and p2.
	/// </summary>
	Vector3 GetPoint(Transform p0, Transform p1, Vector3 p2, float t) {
		t = Mathf.Clamp01(t);
		float oneMinusT = 1f - t;
		return oneMinusT * oneMinusT * p0.position + 2f * oneMinusT * t * p1.position + t * t * p2;
	}
}
