using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// プレイヤーの見た目周り管理
/// </summary>
public class PlayerBody : MonoBehaviour {

	//======================================================================
	//property

	/// <summary>
	/// 本体画像のTransformを取得
	/// </summary>
	/// <value>The main image.</value>
	public Transform MainImage {
		get { return mainImage.transform; }
	}


	//======================================================================
	//variable

	/// <summary>
	/// 本体画像
	/// </summary>
	[SerializeField]
	private Image mainImage;

	/// <summary>
	/// 揺れるアニメーター
	/// </summary>
	[SerializeField]
	private Animator anime;

	/// <summary>
	/// 影のオブジェクト
	/// </summary>
	[SerializeField]
	private Transform shadowObj;

	/// <summary>
	/// 使用するスプライト
	/// </summary>
	public Sprite[] sprite;

	/// <summary>
	/// 吹き出し画像
	/// </summary>
	[SerializeField]
	private Image fukidashi;

	/// <summary>
	/// 頭のアイコン
	/// </summary>
	[SerializeField]
	private Image charaImage;


	// ---

	/// <summary>
	/// 親を格納
	/// </summary>
	private PlayerUpdate player;

	/// <summary>
	/// スプライトを変更するタイム
	/// </summary>
	private int spriteNo;

	/// <summary>
	/// リング移動時の右回転カウンタ
	/// </summary>
	private float spinCnt;

	/// <summary>
	/// 向きを保存する変数
	/// </summary>
	private float backV;

	/// <summary>
	/// 色の一時保持用変数
	/// </summary>
	private Color bufColor;

	/// <summary>
	/// 角度用
	/// </summary>
	private Vector3 angle = Vector3.zero;

	/// <summary>
	/// rectTransformをキャッシュ
	/// </summary>
	private RectTransform rectTransform;

	/// <summary>
	/// 吹き出しを閉じるかどうか
	/// </summary>
	private bool bufBool;


	//======================================================================
	//method

	/// <summary>
	/// アクティブ化直後
	/// </summary>
	private void Awake() {
		player = transform.GetComponentInParent<PlayerUpdate>();
		rectTransform = mainImage.transform.GetComponent<RectTransform>();

		up();
	}

	/// <summary>
	/// 通常時の更新
	/// </summary>
	public void up() {

		//立ち絵の切り替え
		if (KeyConfig.GetAxis("Vertical") < -0.5f) {
			spriteNo = 1;
		}
		else {
			spriteNo = 0;
		}

		mainImage.sprite = sprite[spriteNo];
		mainImage.SetNativeSize();

		//リング移動時のスピン
		if (spinCnt > 0) {
			spinCnt -= 0.1f;

			if (spinCnt < 0) {
				spinCnt = 0;
			}

			angle.z = Mathf.Lerp(360, 0, spinCnt);

			if (player.Muki == PlayerUpdate.MUKI.LEFT) {
				angle.z *= -1;
			}

			rectTransform.localEulerAngles = angle;
		}

		//ズームアウト時に吹き出しを閉じる
		if (bufBool != (GameCamera.Instance.getCameraScale() <= 0.5f)) {
			bufBool = !bufBool;
			fukidashi.gameObject.SetActive(bufBool);
		}

		//影追従
		angle.Set(0.1f, -0.1f, 0);
		shadowObj.position = transform.position + angle;
	}

	/// <summary>
	/// アイコン画像の色を変更する
	/// </summary>
	/// <param name="in_color">In_color.</param>
	public void setUnitColor(PlayerUpdate.UNIT_COLOR in_color) {
		mainImage.color = getUnitColor(in_color);
		charaImage.color = getUnitColor(in_color);
	}

	/// <summary>
	/// アニメを再生する
	/// </summary>
	/// <param name="t">Type.</param>
	public void animePlay(AnimeType t) {

		//アニメーション切り替え
		//ジャンプ中
		if (t == AnimeType.player_jump) {
			spinCnt = 1.0f;
			angle.Set(0, 0, 0);
			rectTransform.localEulerAngles = angle;
		}
		else {
			anime.SetBool(t.ToString(), true);
		}
	}

	/// <summary>
	/// 列挙型から色を取得
	/// </summary>
	/// <returns>The unit color.</returns>
	/// <param name="in_color">In_color.</param>
	public static Color getUnitColor(PlayerUpdate.UNIT_COLOR in_color) {
		switch (in_color) {
			case PlayerUpdate.UNIT_COLOR.COLOR_A:
			case PlayerUpdate.UNIT_COLOR.COLOR_B:
				return getUnitColor(SaveDataManager.Instance.getGameData().getUnitColor(in_color));
			case PlayerUpdate.UNIT_COLOR.WHITE:
				return Color.white;
			case PlayerUpdate.UNIT_COLOR.RED:
				return new Color(1.0f, 0.18f, 0.1f);
			case PlayerUpdate.UNIT_COLOR.YELLOW:
				return new Color(0.95f, 0.61f, 0.07f);
			case PlayerUpdate.UNIT_COLOR.GREEN:
				return Color.green;
			case PlayerUpdate.UNIT_COLOR.SKY:
				return new Color(0.0f, 1.0f, 1.0f);
			case PlayerUpdate.UNIT_COLOR.BLUE:
				return new Color(0.56f, 0.54f, 1.0f);
			case PlayerUpdate.UNIT_COLOR.PURPLE:
				return Color.magenta;
			case PlayerUpdate.UNIT_COLOR.BLACK:
				return new Color(0.3f, 0.3f, 0.3f);
			default:
				return Color.white;
		}
	}

	/// <summary>
	/// ワールドから色を取得
	/// </summary>
	/// <returns>The unit color.</returns>
	/// <param name="w">World.</param>
	public static Color getUnitColor(WorldObject.World w) {
		return getUnitColor(WorldObject.world2Color(w));
	}

	/// <summary>
	/// 地球上を移動している時の微小な傾き
	/// </summary>
	public void earth() {
		angle.Set(0, 0, player.circlePos.x / player.getRideObj().verTexMax * 360 + 90);
		transform.localEulerAngles = angle;
	}

	/// <summary>
	/// アニメーションタイプ
	/// </summary>
	public enum AnimeType {
		player_bound,
		player_jump,
		player_change,
	}
}
