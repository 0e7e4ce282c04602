/*
 * Opens the pause menu. Awake disables the component, so the START polling in Update runs only
 * after something enables it. pauseOn acts only while the player exists, is in NORMAL state and no
 * pause is active. It then plays a sound, marks the pause and loads MainPauseScene additively.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIHolder : MonoBehaviour
{

	public static UIHolder Instance{ get; set; }

	void Awake ()
	{
		Instance = this;
		enabled = false;
	}

	void Update()
	{
		if(KeyConfig.GetButtonDown("START")) {
			pauseOn();
		}
	}

	public void pauseOn ()
	{
		if (PlayerUpdate.Instance != null && PlayerUpdate.Instance.State == PlayerUpdate.STATE.NORMAL && !PauseManager.Instance.getNowPause()) {
			SoundManager.Instance.play (SoundLibrary.SE.pausing);
			PauseManager.Instance.changePause (true);
			SceneManager.LoadScene ("MainPauseScene", LoadSceneMode.Additive);
		}
	}
}
