/*
 * Stores the most recently awakened MessageButton in a static field, then runs the base Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageButton : Hidable {
    public static MessageButton instance;
	public MessageButton() {
	}
	// Use this for initialization
	void  Awake (){
		instance = this;
		base.Awake();
	}
}
