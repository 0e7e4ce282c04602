using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// クリア後に起動するシーンを管理する
/// </summary>
public class ClearSceneManager : MonoBehaviour {

	/// <summary>
	/// スタティックなインスタンス
	/// </summary>
	/// <value>The instance.</value>
	public static ClearSceneManager Instance {
		get;
		set;
	}


	/// <summary>
	/// 名前を表示する
	/// </summary>
	[SerializeField]
	private Text nameText;

	/// <summary>
	/// 欠片か敵の数を表示する
	/// </summary>
	[SerializeField]
	private Text remainText;

	/// <summary>
	/// 顔を光らせるアニメーション
	/// </summary>
	[SerializeField]
	private Animator anime;

	/// <summary>
	/// キャラクターの入った場所
	/// </summary>
	[SerializeField]
	private RectTransform charaTable;

	/// <summary>
	/// キャラクターのアイコン
	/// </summary>
	[SerializeField]
	private Image charaImage;

	/// <summary>
	/// 欠片の画像
	/// </summary>
	[SerializeField]
	private Image pieceImage;

	/// <summary>
	/// フェードアウトに使用するキャンバスグループ
	/// </summary>
	[SerializeField]
	private CanvasGroup canvasGroup;

	/// <summary>
	/// 喋りに使用する画像
	/// </summary>
	[SerializeField]
	private Sprite[] sprites;

	/// <summary>
	/// 矢印アニメーション
	/// </summary>
	[SerializeField]
	private Animator arrowAnime;


	/// <summary>
	/// クリア後呼び出す処理
	/// </summary>
	private UnityAction call;


	/// <summary>
	/// キャラのカウンタ
	/// </summary>
	private float cnt;

	/// <summary>
	/// バックアップ用カウンタ
	/// </summary>
	private int backCnt;

	/// <summary>
	/// 画面を閉じるときに1度しか処理しないように
	/// </summary>
	private bool touched;

	/// <summary>
	/// 終了画面を閉じるかどうか制御するフラグ
	/// </summary>
	private bool ena;



	/// <summary>
	/// アクティブ化された直後に初期化する
	/// </summary>
	private void Awake() {
		// Whichever instance wakes last becomes the static instance.
		Instance = this;
	}

	/// <summary>
	/// 画面の起動時に行う処理
	/// </summary>
	/// <param name="in_call">クリア終了時の後起動処理</param>
	public void run(UnityAction in_call) {

		//呼び出し先を保存
		call = in_call;

		//赤のみ処理を変更
		if (InterfaceManager.Instance.nowWorld == WorldObject.World.Red) {
			// Red shows the found-piece result instead of the character and the remaining count.
			updateRed();
		}
		else {

			//テキスト表示
			if (InterfaceManager.Instance.nowWorld == WorldObject.World.Blue) {
				// A Blue clear shows the Red character and the Red name.
				charaImage.color = PlayerBody.getUnitColor(WorldObject.World.Red);
				nameText.text = LanguageManager.Instance.getCharaNameArray()["NameRED"];
			}
			else {
				charaImage.color = PlayerBody.getUnitColor(InterfaceManager.Instance.nowWorld);
				nameText.text = LanguageManager.Instance.getCharaNameArray()["Name" + WorldObject.world2Color(InterfaceManager.Instance.nowWorld)];
			}

			//クリアしたステージ数をカウント
			int count = 5;
			SaveDataManager save = SaveDataManager.Instance;
			count -= save.getWorld(WorldObject.World.Blue).worldCleared ? 1 : 0;
			count -= save.getWorld(WorldObject.World.Yellow).worldCleared ? 1 : 0;
			count -= save.getWorld(WorldObject.World.Purple).worldCleared ? 1 : 0;
			count -= save.getWorld(WorldObject.World.Sky).worldCleared ? 1 : 0;
			count -= save.getWorld(WorldObject.World.Green).worldCleared ? 1 : 0;

			//テキストを取得
			if (count > 0) {
				remainText.text = string.Format(LanguageManager.Instance.getClearScreenArray()["m2"], count);
			}
			else {
				remainText.text = LanguageManager.Instance.getClearScreenArray()["m3"];
			}
		}

		//BGMを再生する
		SoundManager.Instance.play(SoundLibrary.BGM.stage_clear);

		//アニメーションを開始する
		anime.Play("clearstep");

		//時間経過処理
		StartCoroutine(waitTime());
	}

	/// <summary>
	/// 制御部
	/// </summary>
	private void Update() {

		//AボタンでUI終了処理起動
		if (ena && KeyConfig.GetButtonUp("A")) {
			// ena only becomes true at the end of waitTime, and closeUI clears it, so the close
			// runs once.
			closeUI();
		}

		//立ち絵の変更
		cnt += 0.04f;
		// cnt loops from 0 up to 2 at 0.04 per frame. The sprite index alternates between 0 and 1
		// every 25 frames, so sprites needs at least two entries.
		if (cnt >= 2) {
			cnt -= 2;
		}

		// The sprite changes only when the whole part of cnt changes. backCnt starts at 0, so the
		// first swap happens when cnt reaches 1.
		if (backCnt != (int) cnt) {
			charaImage.sprite = sprites[(int) cnt];
			charaImage.SetNativeSize();
			backCnt = (int) cnt;
		}
	}

	/// <summary>
	/// UI画面を閉じる
	/// </summary>
	public void closeUI() {
		if (!ena) {
			return;
		}

		ena = false;

		StartCoroutine(fadeOut());
	}

	/// <summary>
	/// 時間経過処理
	/// </summary>
	private IEnumerator waitTime() {

		// Waits until the clearstep animation has played through once.
		while (anime.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
			yield return null;
		}

		// 2 at 0.02 per frame is 100 frames, so this wait depends on the frame rate.
		float time = 2;

		while (time > 0) {
			time -= 0.02f;
			yield return null;
		}

		//続けるの矢印表示
		arrowAnime.Play("talk_allow");

		//終了処理受付開始
		ena = true;
	}

	/// <summary>
	/// フェードアウト処理
	/// </summary>
	private IEnumerator fadeOut() {

		//タッチロック起動
		TouchBlockManager.blockOn(true);

		// The fade runs from 1 to 0 over 50 frames.
		float cn = 1;

		while (cn > 0) {
			cn -= 0.02f;
			if (cn < 0) {
				cn = 0;
			}

			canvasGroup.alpha = cn;
			yield return null;
		}

		//シーン終了処理を呼び出す
		if (call != null) {
			// The callback runs after the fade and before the touch lock is released and the scene
			// unloaded.
			call();
		}

		//タッチロック終了
		TouchBlockManager.blockOn(false);

		SceneManager.UnloadScene("StageClearScene");
	}

	/// <summary>
	/// 赤の場合の更新処理
	/// </summary>
	private void updateRed() {

		//名前を非表示に
		nameText.gameObject.SetActive(false);
		remainText.text = LanguageManager.Instance.getFoundPieceArray()["m1"];

		//キャラクター画像を非表示に
		charaImage.gameObject.SetActive(false);
		pieceImage.gameObject.SetActive(true);

		// The piece is recorded and saved straight away, before the screen closes.
		SaveDataManager.Instance.getWorld(WorldObject.World.Red).getPiece(1);
		SaveDataManager.Instance.save();
	}
}
