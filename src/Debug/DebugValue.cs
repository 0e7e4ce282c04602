/*
 * Every frame, writes PlayerUpdate.Instance.V.x as text into the assigned UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugValue : MonoBehaviour {

	[SerializeField]
	Text text;

	void Update () {
		text.text=PlayerUpdate.Instance.V.x+string.Empty;
	}
}
