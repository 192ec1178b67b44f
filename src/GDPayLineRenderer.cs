/*
 * Shows pay lines with one LineRenderer per child object; each is switched on by its index in
 * child order, and all are switched off together.
 */
using UnityEngine;

public class GDPayLineRenderer : Singleton<GDPayLineRenderer>
{
	[SerializeField]
	public LineRenderer[] lineRenderers;

	protected override void Awake()
	{
		base.Awake();

		// Includes inactive children and replaces whatever was serialized into the array.
		lineRenderers = GetComponentsInChildren<LineRenderer>(true);
	}

	public void DrawLines(int index)
	{
		lineRenderers[index].gameObject.SetActive(true);
	}

	public void AllDisable()
	{
		for (int i = 0; i < lineRenderers.Length; ++i)
		{
			lineRenderers[i].gameObject.SetActive(false);
		}
	}
}
