/*
 * Owns the shared timer and the Ready countdown. From Awake, a coroutine adds one to timeCount
 * each frame while running and redraws the time text; timerStart, timerStop and timerReset only
 * flip or clear that state. readyCall resets, waits, plays the box animation and counts READY
 * 3-2-1 before calling the given action. setMode additively loads the mode's sub-scene, which
 * OnDestroy unloads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// タイマー管理クラス
/// </summary>
public class TimerManager : MonoBehaviour 
{
	/// <summary>インスタンス</summary>
	public static TimerManager Instance = null;

	/// <summary>準備後の背景アニメーター</summary>
	[SerializeField]
	private Animator readyBackSprite;
	
	/// <summary>READYのテキスト</summary>
	[SerializeField]
	private Text readyText;

	/// <summary>通常タイマーテキスト</summary>
	[SerializeField]
	private Text mainTime;

	/// <summary>走行中かどうか</summary>
	private bool runnningTime = false;

	/// <summary>経過時間</summary>
	private int timeCount;

	/// <summary>場所タイル</summary>
	private string subSceneName;

	private PlayTimeManager.PlayTime playTime = new PlayTimeManager.PlayTime();

	public void setMode(InterfaceManager.GameMode mode)
	{
		switch(mode){
			case InterfaceManager.GameMode.SpeedRun:
				subSceneName = "SpeedrunScene";
				break;
			case InterfaceManager.GameMode.Coin:
				subSceneName = "CoinScene";
				break;
			case InterfaceManager.GameMode.FullRun:
				subSceneName = "FullRunScene";
				break;
			default:
				subSceneName = null;
				break;
		}
		// Other modes leave subSceneName null, which also stops OnDestroy from unloading anything.
		if(subSceneName != null){
			SceneManager.LoadScene(subSceneName, LoadSceneMode.Additive);
		}
	}

	/// <summary>
	/// 準備＋カウントダウンの再生を開始する
	/// </summary>
	/// <param name="call">再生完了後に呼び出すコール</param> 
	public void readyCall(UnityAction call){StartCoroutine(runReadyCall(call));}
	public void timerStart(){ runnningTime = true; }
	public void timerStop(){ runnningTime = false; }

	public void timerReset()
	{
		timeCount = 0;
		runnningTime = false;
		mainTime.text = string.Format("{0}:{1:D2}", 0, 0);
	}

	/// <summary>経過時間を取得する</summary>
	public int getNowTime(){ return timeCount; }

	private IEnumerator runReadyCall(UnityAction call)
	{
		timerReset();

		//READYを出すまで待つ
		float cnt = 0.5f;
		while(cnt > 0){
			cnt -= Time.deltaTime;
			yield return null;
		}

		//背景を展開させる
		readyBackSprite.Play("StageBox", 0, 0);
		
		//アニメーションが終わるまで待つ
		cnt = 1f;
		while(cnt > 0){
			cnt -= Time.deltaTime;
			yield return null;
		}
		
		//READY表示
		cnt = 3f;
		int bufTime = 0;
		readyText.enabled = true;
		while(cnt > 0){
			cnt -= Time.deltaTime;

			// Redraws only when the whole-second part changes: cnt in (2,3) shows 3, (1,2] shows
			// 2, and (0,1] shows 1.
			if(bufTime != (int)cnt){
				bufTime = (int)cnt;
				readyText.text = "READY\n" + (bufTime+1);
			}

			yield return null;
		}
		readyText.enabled = false;
		readyBackSprite.gameObject.SetActive(false);

		//タイマー走行を開始
		if(call != null){ call(); }
	}

	private IEnumerator timerCountCall()
	{
		timeCount = 0;
		while(true){
			
			// The count advances once per frame, so its length in seconds depends on the frame
			// rate.
			if(runnningTime){ timeCount++; }

			PlayTimeManager.transIntToTime(playTime, timeCount);
			mainTime.text = string.Format("{0}:{1:D2}", playTime.minute, playTime.sec);
			
			yield return null;
		}
	}

	/// <summary>モードを終了する</summary>
	public void endMode()
	{
		StartCoroutine(endFullRun());
	}
	private IEnumerator endFullRun()
	{
		//しばらく停止
		float t = 2f;
		while(t > 0){
			// Steps by 0.02 per frame, so the pause is about 100 frames and the fade about 50,
			// whatever the frame time.
			t -= 0.02f;
			yield return null;
		}

		//画面フェードアウト
		t = 1f;
		while(t > 0){
			// Clamps at zero so the last alpha written is exactly 0.
			t -= 0.02f;{ if(t < 0){ t = 0; } }
			MainScStart.Instance.MapCanvas.alpha = t;
			yield return null;
		}

		//タイトルに戻る
		MainScStart.Instance.backTitle();
	}

	void OnDestroy()
	{
		if(subSceneName != null){
			SceneManager.UnloadScene(subSceneName);
		}
	}

	void Awake()
	{
		Instance = this;
		StartCoroutine(timerCountCall());
	}
}
