/*
 * Keeps the on-screen pause button in step with PauseManager: Update disables the button while
 * paused and enables it afterwards. pauseOn(true) forwards to UIHolder when it exists.
 */
using UnityEngine.UI;
using UnityEngine;

public class PauseButtonManager : MonoBehaviour
{
	public static PauseButtonManager Instance { get; set;}

	[SerializeField] private Button pauseButton;
	private bool backPause;

	void Awake () {
		Instance = this;
	}

	void Update () {
		if (PauseManager.Instance != null && backPause != PauseManager.Instance.getNowPause()) {
			// backPause still holds the old state here. When pausing, it is false, so the button
			// becomes non-interactable before backPause records true.
			pauseButton.interactable = backPause;
			backPause = PauseManager.Instance.getNowPause ();
		}
	}

	public void pauseOn (bool a) {
		if (a) {
			if (UIHolder.Instance != null) {
				UIHolder.Instance.pauseOn ();
			}
		} else {
		}
	}

	public void enableButton (bool a) {
		pauseButton.interactable = !a;
	}
}
