using UnityEngine;
using Vectrosity;

/// <summary>
/// プレイヤーからでる軌道を管理
/// </summary>
public class PlayerTrajectory : MonoBehaviour {

	//======================================================================
	//property

	/// <summary>
	/// 照準オブジェクトのプロパティ
	/// </summary>
	/// <value>The hold target.</value>
	public Transform holdTarget {
		// While this is null, Update and setPos do nothing.
		get;
		set;
	}


	//======================================================================
	//variable

	/// <summary>
	/// 虹色の軌跡を採用するかどうか
	/// </summary>
	[SerializeField]
	private bool rainbowColor;

	/// <summary>
	/// 些少オブジェクトを格納するダミー
	/// </summary>
	[SerializeField]
	private RectTransform dummy;

	/// <summary>
	/// 軌跡の座標を更新する間隔
	/// </summary>
	[SerializeField]
	private int indep;

	/// <summary>
	/// インデックス
	/// </summary>
	private int indepCnt;

	/// <summary>
	/// VectorObject2Dを格納
	/// </summary>
	private VectorObject2D vectorObject;

	/// <summary>
	/// テーブルの色を格納
	/// </summary>
	[SerializeField]
	private Color32 defaultColor = Color.white;

	/// <summary>
	/// 線の太さ
	/// </summary>
	[SerializeField]
	private float lineThick = 10;

	/// <summary>
	/// 太さの減衰量
	/// </summary>
	[SerializeField]
	private float laserAtten = 1;

	/// <summary>
	/// 線の長さ
	/// </summary>
	private int length = 20;

	/// <summary>
	/// 1回目の透明度を格納
	/// </summary>
	private float bufAlpha = 1;




	/// <summary>
	/// 一時記録用変数
	/// </summary>
	private float buf;

	/// <summary>
	/// 色の一時記録用
	/// </summary>
	private Color32 bufColor;


	//======================================================================
	//method

	/// <summary>
	/// アクティブ時の初期化
	/// </summary>
	private void Awake() {
		vectorObject = transform.GetComponent<VectorObject2D>();
		// The line always has length points. setPos shifts through all of them.
		vectorObject.vectorLine.Resize(length);
		vectorObject.vectorLine.Draw();
	}

	/// <summary>
	/// 毎逐次呼び出し
	/// </summary>
	private void Update() {
		if (holdTarget == null) {
			return;
		}

		//追従オブジェクトがディレイした動きをする場合
		if (indep != 0) {
			// With indep N, the trail shifts every Nth frame. With 0, Update never shifts it and
			// only point 0 follows the target.
			indepCnt--;
			if (indepCnt <= 0) {
				setGlobalPos(holdTarget.transform.position);
				indepCnt = indep;
			}
		}

		//一本ずつ順番に処理
		for (int i = 0; i < vectorObject.vectorLine.points2.Count - 1; i++) {

			//幅を狭めるエフェクト
			buf = vectorObject.vectorLine.GetWidth(i);
			// Each frame the width shrinks by laserAtten and is clamped at 0.
			buf -= laserAtten;

			if (buf < 0) {
				buf = 0;
			}

			vectorObject.vectorLine.SetWidth(buf, i);

			//虹色エフェクト付与可能か判定
			if (rainbowColor) {
				bufColor = getRainbowColor(i);
			}
			else {
				bufColor = vectorObject.vectorLine.GetColor(i);
			}

			//透明度設定
			bufColor.a = (byte) (defaultColor.a - defaultColor.a * ((float) i / length));

			vectorObject.vectorLine.SetColor(bufColor, i);
		}

		//ラインのオブジェクトを追加
		//実体のあるダミーを先行して追従
		dummy.transform.position = holdTarget.transform.position;

		//追従ラインに位置を保存
		vectorObject.vectorLine.points2[0] = dummy.transform.localPosition;

		//描画
		vectorObject.vectorLine.Draw();
	}

	/// <summary>
	/// 親からの位置を設定
	/// </summary>
	/// <param name="pos">The Global position.</param>
	public void setGlobalPos(Vector3 pos) {
		// Keeps the dummy at this object's depth and changes only x and y.
		pos.z = transform.position.z;
		dummy.position = pos;
		setPos();
	}

	/// <summary>
	/// ローカルからの位置を設定
	/// </summary>
	/// <param name="pos">The local position.</param>
	public void setLocalPos(Vector3 pos) {
		pos.z = 0;
		dummy.localPosition = pos;
		setPos();
	}

	/// <summary>
	/// 親からの位置をまとめてリセット
	/// </summary>
	/// <param name="pos">The global position.</param>
	public void resetGlobalPos(Vector3 pos) {
		pos.z = transform.position.z;
		dummy.position = pos;
		// Shifting length times fills every point with the same position, which collapses the
		// trail onto pos.
		for (int i = 0; i < length; i++) {
			setPos();
		}
	}

	/// <summary>
	/// ローカル座標からの位置リセット
	/// </summary>
	/// <param name="pos">The local position.</param>
	public void resetLocalPos(Vector3 pos) {
		pos.z = transform.localPosition.z;
		dummy.localPosition = pos;
		for (int i = 0; i < length; i++) {
			setPos();
		}
	}

	/// <summary>
	/// テクスチャの表示色を変更する
	/// </summary>
	/// <param name="in_color">Color.</param>
	public void setColor(Color in_color) {
		// Alpha is forced to half opacity whatever the caller passes.
		in_color.a = 0.5f;
		defaultColor = in_color;
	}

	/// <summary>
	/// オブジェクトの位置を変更する
	/// </summary>
	private void setPos() {

		//追従オブジェクトが存在しない場合は処理しない
		if (holdTarget == null) {
			return;
		}

		//一本ずつ順番に処理
		for (int i = length - 1; i > 0; i--) {
			vectorObject.vectorLine.points2[i] = vectorObject.vectorLine.points2[i - 1];
			vectorObject.vectorLine.SetWidth(vectorObject.vectorLine.GetWidth(i - 1), i);
			vectorObject.vectorLine.SetColor(vectorObject.vectorLine.GetColor(i - 1), i);
		}

		//追従ラインに位置を保存
		vectorObject.vectorLine.points2[0] = dummy.transform.localPosition;

		// The new head always starts at full thickness and is then narrowed each frame in Update.
		vectorObject.vectorLine.SetWidth(lineThick, 0);

		setLine(0);

		//描画
		vectorObject.vectorLine.Draw();
	}

	/// <summary>
	/// ラインの色を変更する
	/// </summary>
	/// <param name="index">Index.</param>
	private void setLine(int index) {
		if (rainbowColor) {
			vectorObject.vectorLine.SetColor(getRainbowColor(index), index);
		}
		else {
			vectorObject.vectorLine.SetColor(defaultColor, index);
		}
	}

	/// <summary>
	/// 虹色処理を行う
	/// </summary>
	/// <returns>The rainbow color.</returns>
	/// <param name="index">Index.</param>
	private Color32 getRainbowColor(int index) {

		Color32 ret;

		// The ten colours repeat by index, e.g. index 12 uses case 2.
		switch (index % 10) {
			case 0:
				ret = new Color32(255, 73, 73, 1);
				break;
			case 1:
				ret = new Color32(255, 73, 193, 1);
				break;
			case 2:
				ret = new Color32(206, 73, 255, 1);
				break;
			case 3:
				ret = new Color32(73, 86, 255, 1);
				break;
			case 4:
				ret = new Color32(73, 189, 255, 1);
				break;
			case 5:
				ret = new Color32(73, 255, 214, 1);
				break;
			case 6:
				ret = new Color32(73, 255, 129, 1);
				break;
			case 7:
				ret = new Color32(124, 255, 73, 1);
				break;
			case 8:
				ret = new Color32(249, 255, 73, 1);
				break;
			case 9:
				ret = new Color32(255, 180, 73, 1);
				break;
			default:
				ret = new Color32(255, 255, 255, 1);
				break;
		}

		// The alpha passed to the constructors above is always replaced with the default alpha.
		ret.a = defaultColor.a;

		return ret;
	}

	/// <summary>
	/// ワープした際の表示演出
	/// </summary>
	public void warpEffect() {
		setGlobalPos(Vector2.zero);
		// Clears the whole line to transparent, then gives only the head point the default colour.
		vectorObject.vectorLine.SetColor(new Color32(0, 0, 0, 0));
		vectorObject.vectorLine.SetColor(defaultColor, 0);
	}
}
