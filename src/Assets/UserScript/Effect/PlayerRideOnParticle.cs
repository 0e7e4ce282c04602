using UnityEngine;

/// <summary>
/// PlayerがStarSpaceに乗ったときに再生するパーティクル
/// </summary>
public class PlayerRideOnParticle : MonoBehaviour {

	//======================================================================
	//variable

	/// <summary>
	/// パーティクル格納用
	/// </summary>
	[SerializeField]
	private PolygonTable table;

	/// <summary>
	/// 乗ったテーブル
	/// </summary>
	private LineEarthBase rideTable;


	//念のためキャッシュ
	/// <summary>
	/// 親参照用
	/// </summary>
	private PlayerUpdate player;


	/// <summary>
	/// カウンタ
	/// </summary>
	private float cnt;

	/// <summary>
	/// 太さのデフォルト値を格納
	/// </summary>
	private float baseR;

	/// <summary>
	/// 着地フラグ
	/// </summary>
	private bool landed;


	//======================================================================
	//method

	/// <summary>
	/// アクティブ化直後
	/// </summary>
	private void Start() {
		// Cached once, so PlayerUpdate.Instance must already be set when Start runs.
		player = PlayerUpdate.Instance;
	}

	/// <summary>
	/// 状態更新
	/// </summary>
	private void Update () {

		//前から移動したか判定
		if (player.circlePos.y <= 0) {

			//前から移動していない場合
			if (!landed) {
				// The landed latch makes this setup run only once per touchdown. It is cleared
				// only when circlePos.y goes above 0 again.
				landed = true;
				rideTable = player.getRideObj();
				if (rideTable != null) {
					// The counter falls by 0.08 per frame from 1, so the effect lasts about 13
					// frames (1 / 0.08 = 12.5).
					cnt = 1;
					table.enabled = true;
					transform.position = rideTable.transform.position;
					table.unitColor = rideTable.unitColor;
					baseR = rideTable.BaseR;
				}
			}
		}
		else {
			landed = false;
		}

		//表示カウンタ
		if (cnt > 0) {

			cnt -= 0.08f;

			//終了時にパーティクルを無効化
			if (cnt < 0) {
				// Clamping to 0 stops the countdown. The colour and width below are still applied
				// once at cnt 0.
				cnt = 0;
				table.enabled = false;
			}

			if (rideTable != null) {
				Color32 tempColor = rideTable.vectorLine.GetColor(1);
				// Alpha follows the counter, e.g. cnt 0.5 gives 127.
				tempColor.a = (byte) Mathf.Lerp(0, 255, cnt);
				table.vectorLine.SetColor(tempColor);
				// The width grows from 0.1 at cnt 1 to the table's BaseR at cnt 0.
				table.BaseR = Mathf.Lerp(rideTable.BaseR, 0.1f, cnt);
			}
		}
	}
}
