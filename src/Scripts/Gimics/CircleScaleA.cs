/*
 * Circle floor whose radius starts at startSize and, once the player has ridden it, eases toward
 * endSize, rebuilding its lines each frame.
 */
using UnityEngine;

/// <summary>
/// スケールが変わる円柱
/// 一度プレイヤーが触ると少しずつ変化する
/// 細かくするとゴール付近の床が狭くなる
/// 広げると落とし穴が広くなる
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class CircleScaleA : MonoBehaviour {
	LineEarthBase circle;		//地面

	float inter;		//移動スピード
	public bool moving;			//現在移動しているか

	#region シリアライズ変数
	[SerializeField]
	int startSize;
	[SerializeField]
	int endSize = 100;
	#endregion


	void Awake() {
		circle = GetComponent<LineEarthBase>();
		circle.BaseR = startSize;
		circle.makeLines();
	}
	
	void Update() {
		// The OR-assignment latches the first ride, so the change continues after the player
		// leaves.
		moving |= circle.RideOn;
		if (!moving) {
			return;
		}

		inter = (endSize - circle.BaseR) / 10;
		if(inter >= 3) {
			inter = 3;
		} else if(inter <= -3) {
			inter = -3;
		}
		// Moves a tenth of the remaining gap per frame, so from 0 toward 100 the radius goes about
		// 10, 19, 27.
		circle.BaseR += (endSize - circle.BaseR) / 10;
		if(Mathf.Abs(circle.BaseR - endSize) <= 1) {
			moving = false;
			// Within 1 of the target, the radius snaps to endSize and the line's collider turns
			// on.
			circle.BaseR = endSize;
			circle.vectorLine.collider = true;
		}
		circle.makeLines();
	}
}
