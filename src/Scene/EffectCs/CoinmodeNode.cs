/*
 * When a Player-layer collider enters, counts the coin and plays a sound if a CoinManager exists.
 * Even without one, it plays a jump particle and destroys the coin.
 */
using UnityEngine;

/// <summary>
/// コインモード時に設置するコイン
/// </summary>
public class CoinmodeNode : MonoBehaviour 
{
	/// <summary>コイン情報を削除する//</summary>
	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("Player")){

			//コイン減算処理
			if(CoinManager.Instance != null){
				CoinManager.Instance.getCoin();

				//コインの音再生
				SoundManager.Instance.play(SoundLibrary.SE.ok);
			}

			//パーティクル再生
			ParticleManager.Instance.play(
				ParticleManager.ParticleType.Player_Jump,
				transform.position,
				0.5f
			);

			//消去
			Destroy(transform.gameObject);
		}
	}
}
