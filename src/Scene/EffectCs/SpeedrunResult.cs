/*
 * Shows the speed run result screen. run starts runner, which saves the time as a best only when
 * all pieces were collected. runner sets three checks (under target time, no deaths, all pieces)
 * and turns their count into rank C/B/A/S, which is saved; an S also unlocks the world's trophy.
 * It then reveals the title, values, line and rank on timed waits, waits for A or a touch, and
 * asks about a retry. Every save switches gameMode to Story and back to SpeedRun.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class SpeedrunResult : MonoBehaviour 
{
	/// <summary>クリア画面タイトル</summary>
	[SerializeField]
	private Text titleText;
	
	/// <summary>各実績のゲームオブジェクト</summary>
	[SerializeField]
	private GameObject[] paramaters;

	/// <summary>各実績のテキスト</summary>
	[SerializeField]
	private Text[] textValues;

	/// <summary>各実績のチェック</summary>
	[SerializeField]
	private GameObject[] checkObjects;

	/// <summary>チェックボックスのライン</summary>
	[SerializeField]
	private GameObject lineImage;

	/// <summary>NEW RECORDのゲームオブジェクト</summary>
	[SerializeField]
	private GameObject ranker;

	/// <summary>ランク表示テキスト</summary>
	[SerializeField]
	private Text rankText;

	/// <summary>会話選択後に無効化するキャンバス</summary>
	[SerializeField]
	private Canvas c;

	/// <summary>ピース足りないぞテキスト</summary>
	[SerializeField]
	private Text chuiText;

	/// <summary>ピース足りてる時のnext引っ張ってくるオブジェクト</summary>
	[SerializeField]
	private Transform nextAllow;
	
	/// <summary>
	/// Optional; shown only during the final input wait when assigned.
	/// </summary>
	[SerializeField]
	private Image touchPlate;

	/// <summary>ランクがＳならtrue</summary>
	private bool rankS = false; 

	/// <summary>タッチしたならtrue</summary>
	private bool touched = false;

	void Awake()
	{
	}

	/// <summary>結果を計算して処理を実行する</summary>
	public void run(SaveDataManager.RecordData.SpeedRunData data, int rapTime, int pieceMax)
	{
		StartCoroutine(runner(data, rapTime, pieceMax));
	}
	private IEnumerator runner(SaveDataManager.RecordData.SpeedRunData data, int rapTime, int pieceMax)
	{
		//ベストタイム更新ならセーブしておく
		if(data.pieceMemory >= pieceMax){
			saveHighScore(data.time);
		}

		//ちぇっくが取れているかどうかを調べる
		checkObjects[0].SetActive(data.time < rapTime);
		checkObjects[1].SetActive(data.deathCount <= 0);
		checkObjects[2].SetActive(data.pieceMemory >= pieceMax);
		yield return null;

		//チェック数からランク表示
		int cnt = 0;
		// Every active check counts, so more than three active entries fall to the default "?"
		// rank.
		for(int i = 0; i < checkObjects.Length; i++){ cnt += (checkObjects[i].activeSelf) ? 1 : 0; }
		//ランクによって変化
		switch(cnt){
			// Lower saved numbers are better: S saves 0 and C saves 3.
			case 0: rankText.text = "C"; saveRank(3); break;
			case 1: rankText.text = "B"; saveRank(2); break;
			case 2: rankText.text = "A"; saveRank(1); break;
			case 3:
				rankText.text = "S"; saveRank(0);
				unlockArchive(); 
				rankS = true;
				break;
				
			//ダイムもあるかもしれない
			default: rankText.text = "?"; break;
		}

		//タイム、デス数、ピースをリストに格納
		PlayTimeManager.PlayTime playTime = new PlayTimeManager.PlayTime();
		// The time row shows the target rapTime; data.time is used only for the check and the
		// best-time save.
		PlayTimeManager.transIntToTime(playTime, rapTime);
		textValues[0].text = string.Format("{0}:{1:D2}", playTime.minute, playTime.sec); 
		textValues[1].text = data.deathCount.ToString();
		textValues[2].text = string.Format("{0}/{1}", data.pieceMemory, pieceMax); 

		//数値の再生前に画面に食い込ませない様に待機
		float time = 3f;
		// These waits use Time.deltaTime, so they are real seconds: 3 s, then 1 s before the
		// values appear.
		while(time > 0){
			time -= Time.deltaTime;
			yield return null;
		}
		titleText.enabled = true;

		//値表示をする前にちょっとたたずむ
		time = 1f;
		while(time > 0){
			time -= Time.deltaTime;
			yield return null;
		}

		//段々表示させて行く
		time = 0;
		cnt = 0;
		// Reveals paramaters[0], [1] and [2] in turn: the first at once since time starts at 0,
		// then one every 0.4 s with a sound. The loop ends when index 2 is active, so at least
		// three entries are needed.
		while(!paramaters[2].activeSelf){
			time -= Time.deltaTime;
			if(time <= 0){
				paramaters[cnt].SetActive(true);
				cnt++;
				time = 0.4f;

				//数値の音再生
				SoundManager.Instance.play(SoundLibrary.SE.spin);
			}
			yield return null;
		}

		//数値が並んだら見やすいように線を出す
		lineImage.SetActive(true);

		//ランクが出るまで少し溜める
		time = 1f;
		while(time > 0){
			time -= Time.deltaTime;
			yield return null;
		}
		ranker.SetActive(true);
		// The sound is chosen from the shown rank text, and S gets its own jingle.
		SoundManager.Instance.play(rankText.text == "S" ? SoundLibrary.SE.s_doremi : SoundLibrary.SE.stage_clear);
		chuiText.enabled = !(data.pieceMemory >= pieceMax); 
		nextAllow.gameObject.SetActive(true);

		touched = false; 

		//もう一回挑戦の確認会話をする
		if(touchPlate != null){ touchPlate.gameObject.SetActive(true); }
		while(!KeyConfig.GetButtonDown("A") && !touched){
			yield return null;
		}
		if(touchPlate != null){ touchPlate.gameObject.SetActive(false); }
		
		questionRetry();
	}

	/// <summary>ランク結果をセーブする</summary>
	private void saveRank(int r)
	{
		//対象のモードを一時ストーリーに変更
		InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.Story;

		//指定ステージのデータを取得
		SaveDataManager.RecordData.SpeedRunData speed =
		SaveDataManager.Instance.getRecordData()
		.getSpeedRun(InterfaceManager.Instance.nowWorld);

		// Saves only a better (lower) rank: stored 2 (B) and new 1 (A) saves 1, while a new 3 (C)
		// changes nothing.
		if(speed.ranks > r){
			speed.ranks = r;

			//セーブ
			SaveDataManager.Instance.save();
		}

		//現在のモードを戻す
		InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.SpeedRun;
	}

	/// <summary>
	/// ハイスコアならsaveDataを更新し、セーブして返す
	/// 渡した時間がハイスコアならtrue
	/// </summary>
	private bool saveHighScore(int nowTime)
	{
		//対象のモードを一時ストーリーに変更
		InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.Story;
		SaveDataManager.RecordData rec = SaveDataManager.Instance.getRecordData();
		SaveDataManager.RecordData.SpeedRunData speed =
			rec.getSpeedRun(InterfaceManager.Instance.nowWorld);

		// Only a strictly smaller time wins, so equal times keep the stored record; runner does
		// not use the bool result.
		if(speed.time > nowTime){
			speed.time = nowTime;
			SaveDataManager.Instance.save();

			//現在のモードを戻す
			InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.SpeedRun;

			return true;
		}
		else {
			//現在のモードを戻す
			InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.SpeedRun;

			return false;
		}
	}

	/// <summary>「もう一度やるかい？」の会話</summary>
	private void questionRetry()
	{
		string message = string.Empty;
		// On rank S the play_back2 line comes before the usual retry question.
		if(rankS){
			message = LanguageManager.Instance.getSpeedRunArray()["play_back2"] + "\n";
		}
		message += LanguageManager.Instance.getSpeedRunArray()["play_back1"];

		MenuManager.Instance.addMenu(null);
		DialogManager.Instance.play(message, false,
			delegate(int s)
			{
				// The canvas is disabled for either choice, before fading or going back.
				c.enabled = false;
				if(s == 0){
					// Choice 0 fades to black and reloads the same world; any other choice returns
					// to the menu, changes the background to Sky over 1 and then goes to the
					// title.
					ScreenFadeManager.Instance.startFade(Color.black, 0.5f,
						delegate {
							MenuManager.Instance.backMenu();
							DialogManager.Instance.unload();
							MainScStart.Instance.reloadSpeedRun(InterfaceManager.Instance.nowWorld);
						});
				}
				else {
					//会話一覧に戻る
					MenuManager.Instance.backMenu();
					DialogManager.Instance.unload();

					//背景を透明に
					BackGroundManager.Instance.changeBack(
						delegate {
							MainScStart.Instance.backTitle();
						}, 1f, BackGroundManager.TYPE.Sky);
				}
			});
	}

	/// <summary>実績を解放</summary>
	private void unlockArchive()
	{
		InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.Story;
		// Unlocks only the current world's trophy; a world outside these seven unlocks nothing but
		// still saves.
		switch(InterfaceManager.Instance.nowWorld){
			case WorldObject.World.Blue:
				SaveDataManager.Instance.getTrophyData().unlock(
					SaveDataManager.TrophyData.Trophy.SPEED_BLUE
				); break;

			case WorldObject.World.Purple:
				SaveDataManager.Instance.getTrophyData().unlock(
					SaveDataManager.TrophyData.Trophy.SPEED_PURPLE
				); break;

			case WorldObject.World.Red:
				SaveDataManager.Instance.getTrophyData().unlock(
					SaveDataManager.TrophyData.Trophy.SPEED_RED
				); break;

			case WorldObject.World.Yellow:
				SaveDataManager.Instance.getTrophyData().unlock(
					SaveDataManager.TrophyData.Trophy.SPEED_YELLOW
				); break;

			case WorldObject.World.Green:
				SaveDataManager.Instance.getTrophyData().unlock(
					SaveDataManager.TrophyData.Trophy.SPEED_GREEN
				); break;

			case WorldObject.World.Sky:
				SaveDataManager.Instance.getTrophyData().unlock(
					SaveDataManager.TrophyData.Trophy.SPEED_SKY
				); break;

			case WorldObject.World.Black:
				SaveDataManager.Instance.getTrophyData().unlock(
					SaveDataManager.TrophyData.Trophy.SPEED_BLACK
				); break;
		}
		SaveDataManager.Instance.save();

		//現在のモードを戻す
		InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.SpeedRun;
	}

	/// <summary>タッチした</summary> 
	public void pushButton(){ touched = true; }
}
