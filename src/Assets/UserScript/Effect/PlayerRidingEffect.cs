/*
 * Draws a fading copy of the polygon the player is riding. Each frame it checks which table the
 * player is on. When that changes, it rebuilds itself to match and restarts its fade.
 */
using UnityEngine;

/// <summary>
/// プレイヤーがStarSpaceに乗っている間再生するエフェクト
/// PolygonTableを継承している
/// </summary>
public class PlayerRidingEffect : PolygonTable {

	//======================================================================
	//variable

	/// <summary>
	/// 親参照用
	/// </summary>
	private PlayerUpdate player;

	/// <summary>
	/// 親に乗っているテーブルの参照
	/// </summary>
	private LineEarthBase table;

	// ---

	/// <summary>
	/// エフェクトの再生時間を制御するカウンタ
	/// </summary>
	private float animeTime;

	/// <summary>
	/// 色保持用の変数
	/// </summary>
	[SerializeField]
	private Color32 colors = Color.white;

	/// <summary>
	/// 大きさ制御用
	/// </summary>
	private Vector3 scale = Vector3.one;


	private void Start() {

		//親参照が無い場合
		if (player == null) {
			player = PlayerUpdate.Instance;
		}
	}

	/// <summary>
	/// 状態変更
	/// </summary>
	private void Update () {

		//乗っているテーブルが違う場合
		if (table != player.getRideObj()) {
			// On a change, parent to the new table and copy its vertex count and radius before
			// makeLines so the shape matches, then reset animeTime to restart the fade.
			table = player.getRideObj();
			transform.SetParent(table.transform);
			verTexMax = table.verTexMax;
			vectorObject.vectorLine.Resize(verTexMax + 1);
			BaseR = table.BaseR;
			makeLines();
			animeTime = 0;
			transform.localPosition = Vector2.zero;
		}

		// At 0.01 per frame, animeTime reaches 1 after 100 frames; alpha is 0 from then on.
		animeTime += 0.01f;

		if (animeTime >= 1.0f) {
			animeTime = 1.0f;
		}

		colors.a = (byte) Mathf.Lerp(255, 0, animeTime);
		vectorLine.SetColor(colors);
		scale.x = Mathf.Lerp(1, 1, animeTime);
		scale.y = scale.x;
		transform.localScale = scale;
	}
}
