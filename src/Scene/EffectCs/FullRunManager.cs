/*
 * Runs full run mode. run starts the Ready countdown, then unpauses and starts the timer; addDeath
 * keeps a live death count. goal stops the timer and starts resultRun, which unlocks trophies and
 * updates the best record. resultRun then shows time and deaths, plays the result animation, waits
 * for input and opens the end dialog. Trophy and record writes switch gameMode to Story and back
 * to FullRun around the save.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// フルランモードの管理クラス
/// </summary>
public class FullRunManager : MonoBehaviour 
{
	public static FullRunManager Instance = null;

	/// <summary>死亡カウンタ</summary>
	[SerializeField]
	private Text deathText;
	private int deathCount = 0;

	/// <summary>クリア時のクリアタイムを格納するテキスト</summary>
	[SerializeField]
	private Text timeText;

	/// <summary>クリア時の死亡数を格納するテキスト</summary>
	[SerializeField]
	private Text deathResultText;

	/// <summary>リザルトのアニメーター</summary>
	[SerializeField]
	private Animator resultObj;

	/// <summary>結果表示が許可されるまで開かないアニメーター</summary>
	[SerializeField]
	private Animator allowObj;

	/// <summary>タップ領域</summary>
	[SerializeField]
	private Button touchPlate;

	/// <summary>スクリーンをタッチしたかどうか（AかECnterでも適応）</summary>
	private bool touchButton = false;

	/// <summary>リセット後ゲーム開始処理</summary>
	public void run()
	{
		TimerManager.Instance.readyCall(
			delegate {

				//Readyが終わったらゲーム開始
				PauseManager.Instance.changePause(false);
				TimerManager.Instance.timerStart();				
			});
	}

	/// <summary>死亡カウントを増やす</summary>
	public void addDeath()
	{
		deathCount++;
		deathText.text = deathCount.ToString();
	}

	public int getDeath(){ return deathCount; }

	/// <summary>
	/// ゴールしたらリザルト画面処理
	/// </summary>
	public void goal()
	{
		TimerManager.Instance.timerStop();
		StartCoroutine(resultRun());
	}
	private IEnumerator resultRun()
	{
		//アーカイブ解放のみ
		archiveCheck();
		// Both run after timerStop in goal, so getNowTime gives the final, unchanging count; the
		// bool from bestTimeUpdate is not used.
		bestTimeUpdate();
		
		//リザルトの数値を再生する
		PlayTimeManager.PlayTime playTime = new PlayTimeManager.PlayTime();
		PlayTimeManager.transIntToTime(playTime, TimerManager.Instance.getNowTime());
		// D2 pads seconds to two digits, so 1 minute 5 seconds shows as 1:05.
		timeText.text = string.Format("{0}:{1:D2}", playTime.minute, playTime.sec);
		deathResultText.text = deathCount.ToString();

		//BGM変更
		SoundManager.Instance.play(SoundLibrary.BGM.stage_clear);

		//少し待つ
		float cnt = 1.5f;
		// Steps by 0.02 per frame, not deltaTime, so this wait is about 75 frames whatever the
		// frame rate.
		while(cnt > 0){
			cnt -= 0.02f;
			yield return null;
		}

		//結果を表示する
		resultObj.Play("speedrun");
		// Waits for allowObj to become active; if nothing activates it, the result flow stops
		// here.
		while(!allowObj.gameObject.activeSelf){
			yield return null;
		}

		//次に進むアニメーション
		allowObj.Play("talk_allow");

		//入力待ち
		touchButton = false;

		if(touchPlate != null){ touchPlate.gameObject.SetActive(true); }
		while(!KeyConfig.GetButtonDown("A") && !touchButton){
			yield return null;
		}
		if(touchPlate != null){ touchPlate.gameObject.SetActive(false); }

		//次にクリアした旨を確認する
		endDialog();

		yield return null;
	}

	/// <summary>クリア時の会話</summary>
	private void endDialog()
	{
		MenuManager.Instance.addMenu(null);
		DialogManager.Instance.play(LanguageManager.Instance.getFullRunArray()["clear_message2"], false,
			delegate(int s) {
				// Choice 0 fades to black and restarts the full run from the Blue world; any other
				// choice returns to the title without a fade.
				if(s == 0){
					ScreenFadeManager.Instance.startFade(Color.black, 0.5f,
						delegate {
							MenuManager.Instance.backMenu();
							DialogManager.Instance.unload();
							MainScStart.Instance.reloadSpeedRun(WorldObject.World.Blue);
						});
				}
				else {
					//会話一覧に戻る
					MenuManager.Instance.backMenu();
					DialogManager.Instance.unload();
					MainScStart.Instance.backTitle();
				}
		});
	}

	/// <summary>クリアしたことを実績に登録する</summary>
	private void archiveCheck()
	{
		//対象のモードを一時ストーリーに変更
		InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.Story;
		// FULLRUN_CLEAR unlocks on every clear; 10 or fewer deaths also adds FULLRUN_10_DEATH, and
		// zero deaths adds FULLRUN_ALL as well.
		SaveDataManager.Instance.getTrophyData().unlock(
			SaveDataManager.TrophyData.Trophy.FULLRUN_CLEAR
		);

		//デスが10以下でクリア
		if(deathCount <= 10){
			SaveDataManager.Instance.getTrophyData().unlock(
				SaveDataManager.TrophyData.Trophy.FULLRUN_10_DEATH
			);
		}

		PlayTimeManager.PlayTime t = new PlayTimeManager.PlayTime();
		PlayTimeManager.transIntToTime(t, TimerManager.Instance.getNowTime());
		if(deathCount <= 0){
			SaveDataManager.Instance.getTrophyData().unlock(
				SaveDataManager.TrophyData.Trophy.FULLRUN_ALL
			);
		}

		SaveDataManager.Instance.save();

		//現在のモードを戻す
		InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.FullRun;
	}

	/// <summary>ベストタイムを更新する</summary>
	private bool bestTimeUpdate()
	{
		//対象のモードを一時ストーリーに変更
		InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.Story;
		SaveDataManager.RecordData rec = SaveDataManager.Instance.getRecordData();
		int nowTime = TimerManager.Instance.getNowTime();

		// Lower counts are better, and only a strictly smaller time replaces and saves the record,
		// so a tie keeps the old one.
		if(rec.fullRunRecord > nowTime){
			rec.fullRunRecord = nowTime;
			SaveDataManager.Instance.save();

			//現在のモードを戻す
			InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.FullRun;
			return true;
		}
		else {
			//現在のモードを戻す
			InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.FullRun;
			return false;
		}
	}

	/// <summary>
	/// Sets the flag that ends the input wait in resultRun.
	/// </summary>
	public void touch(){ touchButton = true; }

	void Awake()
	{
		Instance = this;
	}
}
