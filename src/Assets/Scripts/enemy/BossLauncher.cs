/*
 * Starts the assigned boss's battle when an object on the "Player" layer enters this trigger, then
 * disables the collider; Init turns the collider back on.
 */
using UnityEngine;

public class BossLauncher : MonoBehaviour {

	/// <summary>
	/// 起動するBOSSのオブジェクト
	/// </summary>
	[SerializeField]
	BossBase bossObject = null;

	float[] rectR;

	[SerializeField]
	Collider2D launcherColl = null;

	public void Init()
	{
		launcherColl.enabled = true;
	}

	void OnTriggerEnter2D( Collider2D other ) {
		// プレイヤーチップと当たった場合
		if ( other.gameObject.layer == LayerMask.NameToLayer( "Player" ) ) {
			bossObject.battleStart();
			launcherColl.enabled = false;
		}
	}
	
}
