using UnityEngine;

/// <summary>
/// プレイヤーの表示位置を変更するクラス
/// </summary>
public class PlayerLive : MonoBehaviour {

	//======================================================================
	//variable

	/// <summary>
	/// キャラクターのUI
	/// </summary>
	[SerializeField]
	private RectTransform chara;


	//======================================================================
	//method

	/// <summary>
	/// プレイヤーの位置に追従
	/// </summary>
	private void Update() {
		// Copies the player's position every frame; PlayerUpdate.Instance must exist before the
		// first Update.
		transform.position = PlayerUpdate.Instance.transform.position;
	}
}
