/*
 * Runs coin mode. run loads the world's coin prefab from Resources and parents it under the world
 * object. Its CoinMapManager places the coin sets and reports the total, which is shown. After the
 * Ready countdown the game is unpaused and the timer starts. Each getCoin lowers and redraws the
 * count. At zero the timer stops and a retry dialog opens: choice 0 fades out and reloads the same
 * world, and any other choice returns to the title.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// コインモード用のコイン管理クラス
/// </summary>
public class CoinManager : MonoBehaviour 
{
	public static CoinManager Instance { get; set; }

	/// <summary>残ったコイン枚数テキスト</summary>
	[SerializeField]
	private Text remainText;

	/// <summary>残ったコイン枚数</summary>
	private int remainCoin = 1;

	private void Start()
	{
		// Instance is set in Start, not Awake, so a coin touched before Start finds it null and is
		// not counted.
		Instance = this;
	}

	/// <summary>初期設定をする</summary>
	/// <param name="w">面の色</param> 
	public void run(WorldObject.World w)
	{
		//残ったコイン枚数情報を取得
		GameObject coinPrefab = Resources.Load("Coin/" + w.ToString() + "_coin") as GameObject;
		GameObject coineSet = GameObject.Instantiate(coinPrefab);
		coineSet.transform.SetParent(MainScStart.Instance.WorldObject.transform, false);
		
		//timellineに入っているコイン枚数情報を取得
		CoinMapManager cManager = coineSet.transform.GetComponent<CoinMapManager>();
		cManager.spammingPiece(w);
		// The count is the prefab's serialized coinMax, which OnValidate recounts in the editor.
		remainCoin = cManager.getCoinMax();

		//コインのテキストを更新
		remainText.text = "x " + remainCoin;

		//Readyを呼び出し
		TimerManager.Instance.readyCall(
			delegate() 
			{
				PauseManager.Instance.changePause(false);
				TimerManager.Instance.timerStart();
			});
	}

	/// <summary>コインを取る</summary>
	public void getCoin()
	{
		remainCoin--;

		remainText.text = "x " + remainCoin;

		if(remainCoin <= 0){
			goal();
		}
	}

	/// <summary>コインを全部とった</summary>
	private void goal()
	{
		//タイマー停止
		TimerManager.Instance.timerStop();

		//もう一回挑戦の確認会話をする
		MenuManager.Instance.addMenu(null);
		DialogManager.Instance.play(LanguageManager.Instance.getSpeedRunArray()["play_back1"], false,
			delegate(int s) {
				if(s == 0){
					ScreenFadeManager.Instance.startFade(Color.black, 0.5f,
						delegate {
							MenuManager.Instance.backMenu();
							DialogManager.Instance.unload();
							MainScStart.Instance.reloadSpeedRun(InterfaceManager.Instance.nowWorld);
						});
				}
				else {
					//タイトルに戻る
					MenuManager.Instance.backMenu();
					DialogManager.Instance.unload();
					MainScStart.Instance.backTitle();
				}
		});
	}
}
