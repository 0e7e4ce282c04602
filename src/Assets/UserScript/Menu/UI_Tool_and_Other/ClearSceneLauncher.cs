/*
 * On the first trigger contact with a Player-layer object, stops the player and starts a
 * coroutine. It unloads the pause and controller scenes when their managers exist, then loads the
 * ending scene additively and starts it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// プレイヤーと接触したときにクリアシーンを起動する
/// </summary>
public class ClearSceneLauncher : MonoBehaviour {

	/// <summary>
	/// 一度くらっているか判定
	/// </summary>
	private bool hitted;

	/// <summary>
	/// 判定制御部
	/// </summary>
	/// <param name="other">Other.</param>
	private void OnTriggerEnter2D(Collider2D other) {
		// Once hitted is set, later contacts are ignored, so the sequence runs once.
		if (!hitted && other.gameObject.layer == LayerMask.NameToLayer("Player")) {
			hitted = true;
			PlayerUpdate.Instance.State = PlayerUpdate.STATE.STOP;
			StartCoroutine(run());
		}
	}

	/// <summary>
	/// シーン切り替え処理
	/// </summary>
	private IEnumerator run() {

		if (PauseButtonManager.Instance != null) {
			var async = SceneManager.UnloadSceneAsync("PhonePauseButtonScene");
			while (!async.isDone) {
				yield return null;
			}
		}

		if (ControllerTouchManager.Instance != null) {
			var async = SceneManager.UnloadSceneAsync("PlayerControllerScene");

			while (!async.isDone) {
				yield return null;
			}
		}

		// Wait for the load to finish before calling into the ending scene's manager.
		var ac = SceneManager.LoadSceneAsync("EndingScene", LoadSceneMode.Additive);
		while (!ac.isDone) {
			yield return null;
		}

		EndingManager.Instance.run();
	}
}
