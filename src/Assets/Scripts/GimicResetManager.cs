/*
 * Collects callbacks that gimmicks register with add so resetGimic can rerun them all in order;
 * erase swaps in an empty delegate, never null, so resetGimic stays callable. The first instance
 * to wake becomes Instance.
 */
using UnityEngine;

public class GimicResetManager : MonoBehaviour {
	public static GimicResetManager Instance { get; set; }

	/// <summary>
	/// ギミックがもう一回呼ばれる関数のデリゲートマネージャー
	/// </summary>
	public delegate void GimicDelegate();
	//上の関数定型に一致する関数しか追加できまへん
	public event GimicDelegate singleDels = () => { };

	private void Awake() {
		if(Instance == null) {
			Instance = this;
		}
	}
	
	public void add(GimicDelegate del) {
		singleDels += del;
	}
	/// <summary>
	/// リセット時に再起動するべきギミック関数を消去する
	/// </summary>
	public void erase() {
		singleDels = () => { };
		
	}
	/// <summary>
	/// ギミックの再起動
	/// </summary>
	public void resetGimic() {
		singleDels();
	}
}
