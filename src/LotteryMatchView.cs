/*
 * Shows markers for match counts 2 to 6. Awake finds Select2 through Select6 and hides them. Add
 * reveals the matching one and moves its visible child on by one: if child 0 was visible, child 1
 * becomes visible; if none was, all stay hidden.
 */
using UnityEngine;

public class LotteryMatchView : MonoBehaviour {
	private GameObject[] MatchSelect = new GameObject[5];

	private void Awake() {
		for(int i=0; i<5; ++i) {
			string param = "Select" + (i+2).ToString("0");
			MatchSelect[i] = transform.Find(param).gameObject;
		}

		Clear();
	}

	public void Clear() {
		foreach(var item in MatchSelect) {
			item.SetActive(false);
		}
	}

	public void Add(int match) {
		if(match < 2 || match > 6) {
			return;
		}

		Transform trans = MatchSelect[match - 2].transform;
		trans.SetActive(true);

		int active = -1;
		for(int i = 0; i < trans.childCount; i ++) {
			if(trans.GetChild(i).GetActive()) {
				active = i + 1;
			}
			trans.GetChild(i).SetActive(false);
		}

		if(-1 < active && active < 4) {
			trans.GetChild(active).SetActive(true);
		}
	}
}
