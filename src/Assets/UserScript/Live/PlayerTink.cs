using UnityEngine;
using UnityEngine.UI;




/// <summary>
/// プレイヤーの顔のまばたきを制御するクラス
/// </summary>
public class PlayerTink : MonoBehaviour {

	//======================================================================
	//variable

	/// <summary>
	/// 使用する画像
	/// </summary>
	[SerializeField]
	private Sprite[] sprites;

	/// <summary>
	/// 表示に使用する画像
	/// </summary>
	private Image eyeImage;

	/// <summary>
	/// 経過を管理する変数
	/// </summary>
	private float tinkCount;

	/// <summary>
	/// 目開閉管理フラグ
	/// </summary>
	private bool eyeOpen = true;

	/// <summary>
	/// 現在の状態
	/// </summary>
	private State state;


	//======================================================================
	//method

	/// <summary>
	/// アクティブ化時に初期化
	/// </summary>
	private void Awake() {
		init();
	}

	/// <summary>
	/// 初期化処理
	/// </summary>
	public void init() {
		if (eyeImage != null) {
			return;
		}

		eyeImage = transform.GetComponent<Image>();

		//目の開閉時間を決める
		tinkCount = Random.Range(4f, 5f);
	}

	/// <summary>
	/// 逐次処理
	/// </summary>
	private void Update () {

		//状態毎の処理
		switch (state) {
			case State.NORMAL:
				updateNormal();
				break;
			case State.SLEEPING:
				break;
			case State.AWAKENING:
				updateAwakening();
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// 通常時の更新処理
	/// </summary>
	private void updateNormal() {

		//目開閉
		tinkCount -= Time.deltaTime;

		if (tinkCount <= 0) {

			if (eyeOpen) {
				eyeImage.sprite = sprites[1];
				tinkCount = 0.3f;
			}
			else {
				eyeImage.sprite = sprites[0];
				tinkCount = Random.Range(40f, 50f) / 10.0f;
			}

			eyeOpen = !eyeOpen;
		}
	}

	/// <summary>
	/// 起きる瞬間時の更新処理
	/// </summary>
	private void updateAwakening() {
		tinkCount -= 0.1f;

		if (tinkCount <= 0) {
			setStatus(State.NORMAL);
			return;
		}

		eyeImage.sprite = sprites[(int) tinkCount % 2];

	}

	/// <summary>
	/// 状態変更
	/// </summary>
	/// <param name="s">State.</param>
	public void setStatus(State s) {

		switch (s) {
			case State.NORMAL:
				tinkCount = 0;
				break;
			case State.SLEEPING:
				eyeImage.sprite = sprites[1];
				break;
			case State.AWAKENING:
				tinkCount = 4;
				break;
			default:
				break;
		}

		state = s;
	}


	/// <summary>
	/// 状態の列挙
	/// </summary>
	public enum State {
		NORMAL,		//通常
		SLEEPING,	//目が完全に閉じている
		AWAKENING,	//目覚めのふりふり
	}
}
