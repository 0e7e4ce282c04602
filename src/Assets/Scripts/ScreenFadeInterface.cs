/*
 * Exposes the fade Image placed in the additively loaded fade scene; each Awake overwrites
 * Instance, so the copy that woke last wins.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 画面遷移の専用シーンを実装していないのでincrementalになってる
/// imageのインターフェース
/// </summary>
public class ScreenFadeInterface : MonoBehaviour {
	[SerializeField]
	Image image;	//使うイメージ

	public Image mainImage { get { return image; } }

	public static ScreenFadeInterface Instance { get; set; }

	void Awake() {
		Instance = this;
	}
}
