using UnityEngine;
using System.Collections;
using UnityEngine.UI;


/// <summary>
/// ミッションボード
/// ミッションの状態を表示する
/// </summary>
public class MissionBoard : MonoBehaviour {

	/// <summary>
	/// 状態の列挙
	/// </summary>
	public enum State {

		/// <summary>
		/// 停止。何もしていない
		/// </summary>
		NOT_RUN,

		/// <summary>
		/// 開始時の処理。ミッションゾーンに触れた後に行きが白くなる
		/// </summary>
		NOW_SET_UP,

		/// <summary>
		/// ミッションの進行中
		/// </summary>
		RUNNING,
	}

	/// <summary>
	/// static化して参照
	/// </summary>
	/// <value>The instance.</value>
	public static MissionBoard Instance { get; set; }

	/// <summary>
	/// 本体取得
	/// </summary>
	/// <value>The state.</value>
	public State state {
		// NOT_RUN goes to NOW_SET_UP in missionStart, then to RUNNING at the end of textDown. It
		// returns to NOT_RUN in fallFlag or missionStop.
		get;
		set;
	}

	/// <summary>
	/// 現在ミッションを進行中のクラスを保持しておく
	/// 複数再生の防止などに使用
	/// </summary>
	public MissonBase missionBase {
		get;
		set;
	}



	/// <summary>
	/// ボックス全体格納場所
	/// </summary>
	[SerializeField]
	private RectTransform allBox;

	/// <summary>
	/// ミッションの内容が映し出される場所
	/// </summary>
	[SerializeField]
	public CanvasGroup freeBox;

	/// <summary>
	/// ミッション名をのせる場所の箱
	/// </summary>
	[SerializeField]
	private RectTransform nameTextBox;

	/// <summary>
	/// ミッションの名前が記載される場所
	/// </summary>
	[SerializeField]
	private Text missionNameText;

	/// <summary>
	/// ズームアウトに使用するキャンバスグループ
	/// </summary>
	[SerializeField]
	private CanvasGroup canvasGroup;

	/// <summary>
	/// 一世代前のコルーチンのリンクを保持
	/// </summary>
	private IEnumerator nowFade;

	/// <summary>
	/// 落下処理のコルーチンを保管しておく
	/// </summary>
	private IEnumerator runFall;

	/// <summary>
	/// テキストを下ろす処理のコルーチンを保管しておく
	/// </summary>
	private IEnumerator runDown;

	/// <summary>
	/// 位置を保存しておくx
	/// </summary>
	private Vector2 bufPos;

	/// <summary>
	/// ミッション実行中
	/// </summary>
	private bool missionRunning;

	/// <summary>
	/// 的代の座標
	/// </summary>
	private Vector2 DEFAULT_POS = new Vector2(0, -150);


	/// <summary>
	/// ミッション開始
	/// </summary>
	/// <param name="in_missionBase">In_mission base.</param>
	public void missionStart(MissonBase in_missionBase) {

		//Startなので、今ミッションの最中
		state = State.NOW_SET_UP;

		//チャタ防止のため、子要素が残っていた場合はすべて削除
		if (freeBox.transform.childCount > 0) {
			// Only the first child is destroyed, and Destroy takes effect at the end of the frame.
			Destroy(freeBox.transform.GetChild(0).gameObject);
		}

		//事前に宣言しておいた座標に入れるだけ（new対策）
		bufPos.Set(0, 0);

		//ミッション名を真ん中に持ってくる
		missionNameText.transform.localPosition = Vector2.zero;

		//表示関係の初期化
		canvasGroup.alpha = 0;
		// Alphas are reset to 0 so that toFade(1) below fades in from zero.
		freeBox.alpha = 0;
		nameTextBox.localPosition = DEFAULT_POS;

		//引数で渡されたミッションの参照を記録
		missionBase = in_missionBase;

		//ミッションの名前を記録
		missionNameText.text = missionBase.getMissionName();

		//ボックスを表示
		allBox.gameObject.SetActive(true);

		//実行中の落下処理があった場合はキャンセル
		if (runFall != null) {
			// Cancels a pending clear animation so it cannot later fade out the new mission or set
			// it to NOT_RUN.
			StopCoroutine(runFall);
			runFall = null;
		}

		//実行中のフェードに割り込む対策で、前のコルーチンを削除
		if (nowFade != null) {
			// Only one fade runs at a time. The next fade starts from whatever alpha this one
			// left.
			StopCoroutine(nowFade);
		}

		//前のミッションのテキストを下ろす処理も止める
		if (runDown != null) {
			StopCoroutine(runDown);
		}

		//今回実行したデータを保管しておく
		nowFade = toFade(1 );

		//今回フェードをスタート
		StartCoroutine(nowFade);
	}

	/// <summary>
	/// 消える場合の処理
	/// </summary>
	/// <returns>The fade.</returns>
	/// <param name="to">To.</param>
	private IEnumerator toFade(float to ) {
		// Waits one frame before fading.
		yield return null;

		float time = 0.5f;
		float now = canvasGroup.alpha;

		while (time > 0) {

			time -= Time.deltaTime;

			if (time <= 0) {
				time = 0;
			}

			// time runs from 0.5 to 0, so alpha moves from its start value to the target over 0.5
			// s. At time 0.25 it is halfway.
			canvasGroup.alpha = Mathf.Lerp(to, now, time / 0.5f);

			yield return null;
		}

		//自身を非表示に設定
		if (to <= 0) {
			// Only a fade-out hides the box and removes the mission content.
			allBox.gameObject.SetActive(false);

			//実行中の処理があった場合、削除しておく
			if (freeBox.transform.childCount > 0) {
				Destroy(freeBox.transform.GetChild(0).gameObject);
			}
		}

		//処理終了時に記録を破棄する
		nowFade = null;
	}

	/// <summary>
	/// テキストを下に下す処理起動
	/// </summary>
	public void  textDownStart() {
		// Kept so that missionStart and missionStop can stop it.
		runDown = textDown();
		StartCoroutine(runDown);
	}

	/// <summary>
	/// テキストを下ろす処理
	/// </summary>
	private IEnumerator textDown() {
		Vector2 v = DEFAULT_POS;
		Vector2 w = Vector2.zero;
		nameTextBox.localPosition = v;
		missionNameText.transform.localPosition = w;

		float times = 0;

		//スクロールダウン
		while (times <= 1) {
			nameTextBox.localPosition = v;
			missionNameText.transform.localPosition = w;
			// Over about 0.25 s, the box moves from y -150 to -270 and the name from 0 to 25. The
			// final positions are set after the loop.
			v.y = Mathf.Lerp(DEFAULT_POS.y, -270, times);
			w.y = Mathf.Lerp(0, 25, times);

			times += Time.deltaTime * 4;

			yield return null;
		}

		//位置を下に設定
		v.y = -270;
		nameTextBox.localPosition = v;
		missionNameText.transform.localPosition = new Vector2(0, 25);

		//スクロールダウン終了時に残っている処理を常総
		times = 0;
		while (times <= 1) {
			// The mission content fades in over about 0.5 s.
			freeBox.alpha = times;
			times += Time.deltaTime * 2;

			yield return null;
		}

		//ミッションテキスト表示終了
		freeBox.alpha = 1;

		//処理状態を変更
		state = State.RUNNING;

		yield return null;
	}

	/// <summary>
	/// ミッションストップ
	/// </summary>
	public void missionStop() {
		// A repeated stop while NOT_RUN does nothing.
		if (state == State.NOT_RUN) {
			return;
		}

		if (missionBase != null) {
			missionBase.stopMission();
		}

		//非表示にする
		canvasGroup.alpha = 0;
		// The box is hidden at once. The toFade(0) below then starts at alpha 0 and clears the
		// content after 0.5 s.
		allBox.gameObject.SetActive(false);

		//記録データの削除
		state = State.NOT_RUN;
		if (runDown != null) {
			StopCoroutine(runDown);
		}
		if (nowFade != null) {
			StopCoroutine(nowFade);
		}
		nowFade = toFade(0);
		StartCoroutine(nowFade);
		// Cleared only after stopMission has been called on it.
		missionBase = null;
	}

	/// <summary>
	/// ミッションをクリアした際の処理
	/// </summary>
	public void missionClear() {
		if (missionBase != null) {

			missionNameText.text = "ミッション　クリア！";

			//ミッションベース側の処理を呼び出し
			missionBase.clearMission();
			// Kept so that missionStart can cancel it.
			runFall = fallFlag();
			StartCoroutine(runFall);
		}
	}

	/// <summary>
	/// 上から落す処理
	/// </summary>
	private IEnumerator fallFlag() {
		yield return null;

		freeBox.alpha = 0;
		missionNameText.transform.localPosition = Vector2.zero;

		Vector2 v = nameTextBox.transform.localPosition;

		// The box rises 10 units per frame until it reaches 0. From -270 that takes 27 frames.
		while (v.y < 0) {
			nameTextBox.localPosition = v;

			v.y += 10;
			yield return null;
		}

		nameTextBox.localPosition = Vector2.zero;

		float time = 2;

		// Holds the clear message for 2 seconds.
		while (time > 0) {
			time -= Time.deltaTime;
			yield return null;
		}

		//残っている実行中のエフェクトを止めてからフェードアウト
		if (nowFade != null) {
			StopCoroutine(nowFade);
		}
		nowFade = toFade(0);
		runFall = null;
		// The state is set to NOT_RUN before the fade-out starts.
		state = State.NOT_RUN;

		StartCoroutine(nowFade);
	}

	/// <summary>
	/// 初期化時に登録
	/// </summary>
	private void Start() {
		// The first instance is kept and later ones are ignored.
		if (Instance == null) {
			Instance = this;
		}
	}
}
