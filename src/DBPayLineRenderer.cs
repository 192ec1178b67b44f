/*
 * Shows and hides pay lines by switching the GameObjects of every LineRenderer under this object,
 * including inactive ones. A DrawLines index follows the order GetComponentsInChildren returns
 * them in, and an index outside the array throws.
 */
using UnityEngine;

#pragma warning disable 414
public class DBPayLineRenderer : Singleton<DBPayLineRenderer> {

	public LineRenderer[] lineRenderers;

	protected override void Awake () {
		base.Awake ();
		lineRenderers = GetComponentsInChildren<LineRenderer>(true);
	}

	public void DrawLines ( int index ) {
		lineRenderers [index].gameObject.SetActive (true);
	}

	public void AllDisable () {
		for (int i = 0; i < lineRenderers.Length; i++) {
			lineRenderers [i].gameObject.SetActive (false);
		}
	}

}
