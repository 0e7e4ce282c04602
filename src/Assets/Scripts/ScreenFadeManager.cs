/*
 * Fades the screen out and back in with an Image that lives in a separate "FadeScene". startFade
 * loads that scene additively, waits for its ScreenFadeInterface, raises alpha from 0 to 1 over
 * the given seconds and then runs its callback. endFade stops that coroutine if it is still
 * running, lowers alpha back to 0, unloads the scene and runs its own callback. The on flag makes
 * the calls alternate, and the color c is shared by both coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 暗転遷移の関数。startFade・endFade・updateProgress。
/// </summary>

public class ScreenFadeManager : MonoBehaviour {
	public static ScreenFadeManager Instance { get; set; }

    public void Awake()
    {
		Instance = this;
    }

	//強くなった問題児関数。フェードアウトしてシーン切り替えまでやってくれちゃうよ
	System.Collections.IEnumerator StartFade(float intervalStart) {

		//フェードシーン表示
		AsyncOperation sc = SceneManager.LoadSceneAsync("FadeScene", LoadSceneMode.Additive);

		while (!sc.isDone) {
			yield return null;
		}

		while (ScreenFadeInterface.Instance == null) {	//インターフェースが用意されるまで待つ
			yield return null;
		}

		//暗転するイメージ
		Image back = ScreenFadeInterface.Instance.mainImage;
		back.color = c;
		back.enabled = true;


		//暗転
		float time = 0;
		while (time <= intervalStart) {
			// Example: with a 0.5 s interval, alpha is 0.5 after 0.25 s.
			c.a = Mathf.Lerp(0, 1f, time / intervalStart);
			//ちょっとずつ色を濃くして画面全体を覆うよ
			time += Time.deltaTime;

			//色を代入
			back.color = c;

			yield return null;
		}
		//念押しで明度を上げておくで
		c.a = 1;
		back.color = c;

		yield return null;


		//ここで暗転した後の処理に移る
		if (call1 != null) {
			call1();
			call1 = null;
		}
	}

	System.Collections.IEnumerator EndFade(float intervalEnd) {

		// endFade may come while the scene is still loading, so it waits here as well.
		while (ScreenFadeInterface.Instance == null) {	//フェードシーンの読み込み中に呼ばれたら用意されるまで待つ
			yield return null;
		}

		Image back = ScreenFadeInterface.Instance.mainImage;

		//明転
		float time = 0;

		while (time <= intervalEnd) {
			c.a = Mathf.Lerp(1f, 0, time / intervalEnd);

			//ちょっとずつ色を薄くして戻す
			time += Time.deltaTime;
			//色を代入
			back.color = c;
			yield return null;
		}

		back.enabled = false;

		SceneManager.UnloadSceneAsync("FadeScene");

		if (ScreenFadeInterface.Instance != null) {
			yield return null;
		}

		//ここで明転した後の処理に移る
		if (call2 != null) {
			call2();
			call2 = null;
		}
		yield return null;
	}

	/// <summary>
	/// 暗転関数。正直フェードアウトと同じやけど
	/// </summary>
	/// <param name="in_c">色</param>
	/// <param name="speedSt">秒数</param>
	/// <param name="in_call1">呼び出し</param>

	UnityAction call1;
	UnityAction call2;
	public void startFade(Color in_c, float speedSt, UnityAction in_call1 ) {
		// A second startFade before endFade is ignored, and its callback is dropped.
		if (on) return;			//2重起動禁止
		on = true;
		call1 = in_call1;
		c = in_c;
		
		nowCrou = StartFade(speedSt);
		StartCoroutine(nowCrou);
	}

	/// <summary>
	/// 明転関数
	/// </summary>
	/// <param name="speedEnd">秒数</param>
	/// <param name="in_call2">呼び出し</param>
	public bool endFade(float speedEnd ,UnityAction in_call2) {
		if (!on) return false;
		on = false;
		call2 = in_call2;
		// If the fade-out is cut short here, call1 never runs.
		if(nowCrou != null) StopCoroutine(nowCrou);

		StartCoroutine(EndFade(speedEnd));
		return true;
	}

	Color c;
	System.Collections.IEnumerator nowCrou;		//実行されてるコルーチン
	bool on;    //2重起動防止

	public void updateProgress(float t) {

	}
}
