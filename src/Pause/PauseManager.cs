/*
 * Holds the global pause state and tells ControllerTouchManager, the pause button and two delegate
 * lists when it changes. Setting the current state again does nothing.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour {
	public delegate void PauseDelegate(bool isPause);
	/// <summary>
	/// Both events start with an empty handler, so invoking them never finds null.
	/// </summary>
	public event PauseDelegate singleDels=(isPause)=>{};
	public event PauseDelegate worldDels=(isPause)=>{};

	public static PauseManager Instance=null;

	private bool nowPause;

	void Awake() {
		if(Instance==null) {
			Instance=this;
		}
	}

	public void add (PauseDelegate del) {
		worldDels+=del;
	}

	public void addSingle (PauseDelegate del) {
		singleDels+=del;
	}

	public void erase () {
		// Only the world handlers are reset; handlers added with addSingle stay.
		worldDels=(isPause)=>{}; 
	}
	public void changePause () {
		changePause (!nowPause);
	}

	public void changePause (bool input) {
		if(nowPause==input) {
			return;
		}

		nowPause=input;

		if(ControllerTouchManager.Instance!=null) {
			ControllerTouchManager.Instance.pause (input);
		}

		if(PauseButtonManager.Instance!=null) {
			PauseButtonManager.Instance.enableButton (input);
		}

		// Single handlers run before world handlers.
		singleDels(nowPause);
		worldDels(nowPause);
	}

	public bool getNowPause () {
		return nowPause;
	}
}
