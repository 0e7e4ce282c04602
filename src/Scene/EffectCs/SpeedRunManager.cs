/*
 * Runs speed run mode's HUD and counters. inputData shows the world's target time and piece count,
 * then after the Ready countdown unpauses, starts the timer and sets running. Update turns the
 * time display red once the timer reaches the target. addDeath and addPiece update speedData and
 * recolor their displays. goal hides the displays, stops the timer and passes speedData, the
 * target and the piece max to SpeedrunResult.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// スピードランモードの管理クラス
/// </summary>
public class SpeedRunManager : MonoBehaviour 
{
	public static SpeedRunManager Instance { get; set; }

	/// <summary>タイムを表示するテキスト</summary>
	[SerializeField]
	private SpeedrunParam rapTime;

	/// <summary>デス数を表示するテキスト</summary>
	[SerializeField]
	private SpeedrunParam textDeath;

	/// <summary>ピース獲得数を表示するテキスト</summary>
	[SerializeField]
	private SpeedrunParam textPiece;
	
	[Header("リザルトマネージャー")]
	/// <summary>リザルト管理クラス</summary>
	[SerializeField]
	private SpeedrunResult speedrunResultManager;
	
	/// <summary>走っているかどうか</summary>
	private bool running;

	/// <summary>クリア目標タイマー</summary>
	private int rapTimeValue;

	/// <summary>ランク操作用の最大ピース</summary>
	private int maxPiece;

	/// <summary>タイムオーバー処理</summary>
	private bool timeFailure = false;

	/// <summary>結果管理用クラス</summary>
	private SpeedrunResult speedrunResult;

	/// <summary>スピードランデータ情報</summary>
	private SaveDataManager.RecordData.SpeedRunData speedData = new SaveDataManager.RecordData.SpeedRunData();

	/// <summary>失敗した折のテキストの色</summary>
	private Color failureColor = new Color(1, 0, 0);
	/// <summary>できたときのテキストの色</summary>
	private Color successColor = new Color(0, 1, 0);

	private PlayTimeManager.PlayTime playTime = new PlayTimeManager.PlayTime();

	void Awake()
	{
		Instance = this;

		// Counters start at zero here; nothing else in this class resets them.
		speedData.deathCount = 0;
		speedData.time = 0;
		speedData.pieceMemory = 0;
	}

	void Update()
	{
		if(running){
			//ベストタイム超過処理
			if(!timeFailure){
				// timeFailure makes this happen once; with a 7800 target, the display turns red on
				// the first frame getNowTime reaches 7800.
				if(TimerManager.Instance.getNowTime() >= rapTimeValue){
					//色と残りピースで失敗かどうかを表示
					rapTime.setColor(failureColor);
					timeFailure = true;
				}
			}
		}
	}

	/// <summary>指定のデータをインポートして初期設定を作る</summary>
	public void inputData(WorldObject.World w)
	{
		rapTimeValue = SpeedRunBestTime.getBestTime(w);
		PlayTimeManager.transIntToTime(playTime, rapTimeValue);
		rapTime.setValue(string.Format("{0}:{1:D2}", playTime.minute, playTime.sec));

		int pieceMax = RainbowPieceManager.Instance.getPieceMax();
		textPiece.setValue(string.Format("{0}/{1}", speedData.pieceMemory, pieceMax));
		// With no pieces in the world, 0/0 is already complete, so it starts green.
		if(pieceMax <= 0){
			textPiece.setColor(successColor);
		}

		//Readyを呼び出し
		TimerManager.Instance.readyCall(
			delegate() 
			{
				PauseManager.Instance.changePause(false);
				TimerManager.Instance.timerStart();
				running = true;
			});
	}
	
	/// <summary>ゴールしたとき呼び出す</summary>
	public void goal()
	{
		//タイマー関係を非アクティブ化
		rapTime.gameObject.SetActive(false);
		textDeath.gameObject.SetActive(false);
		textPiece.gameObject.SetActive(false);

		//タイマー停止
		TimerManager.Instance.timerStop();

		//結果画面起動用のデータを格納
		speedData.time = TimerManager.Instance.getNowTime();
		
		//コール先にデータを飛ばす
		speedrunResultManager.run(speedData, rapTimeValue, RainbowPieceManager.Instance.getPieceMax());
	}

	/// <summary>死亡カウンタのテキストを変える</summary>
	public void addDeath()
	{
		speedData.deathCount++;
		textDeath.setValue(speedData.deathCount.ToString());

		// After the increment the count is at least 1, so every call colors the death display red.
		if(speedData.deathCount >= 1){
			textDeath.setColor(failureColor);
		}
	}

	public void addPiece()
	{
		speedData.pieceMemory++;
		textPiece.setValue(string.Format("{0}/{1}", speedData.pieceMemory, RainbowPieceManager.Instance.getPieceMax()));
		// Compares against a fresh getPieceMax each time; the display turns green once the
		// collected count reaches it.
		if(speedData.pieceMemory >= RainbowPieceManager.Instance.getPieceMax()){
			textPiece.setColor(successColor);
		}
	}
}
