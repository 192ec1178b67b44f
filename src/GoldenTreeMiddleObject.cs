/*
 * Draws a white sphere of radius size at this object's position in the editor, as a marker.
 */
using UnityEngine;

public class GoldenTreeMiddleObject : MonoBehaviour
{
	[SerializeField] private float size = 1;

	void OnDrawGizmos ()
	{
		Gizmos.color = Color.white;
		Gizmos.DrawSphere(transform.position, size);
	}
}
