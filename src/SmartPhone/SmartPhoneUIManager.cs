/*
 * Routes callbacks to touch panels: the Type value indexes the touch array, RUN 0, JUMP 1 and
 * COLOR_CHANGE 2.
 */
using UnityEngine;
using UnityEngine.Events;

public class SmartPhoneUIManager : MonoBehaviour {
	public static SmartPhoneUIManager Instance {get; set; }

	[SerializeField] TouchPanel[] touch;

	public enum Type {
		RUN,
		JUMP,
		COLOR_CHANGE,
	}

	void Awake () {
		Instance = this;
	}

	public void setCallBack (Type t, UnityAction<TouchPanel.Type,Vector2> call) {
		touch [(int)t].EventCall.AddListener (call);
	}
}
