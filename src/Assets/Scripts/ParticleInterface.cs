/*
 * Saves the animator's starting state in Start; play then re-enables the animator and restarts
 * that state from time 0, and stop freezes it by disabling the animator.
 */
using UnityEngine;

/// <summary>
/// パーティクルマネージャから召喚されるスクリプト
/// </summary>
public class ParticleInterface : MonoBehaviour {

	[SerializeField]
	private Animator _anime;

	//何のアニメーションするねん
	AnimatorStateInfo stInfo;

	void Start() {
		stInfo = _anime.GetCurrentAnimatorStateInfo(0);
	}

	//アニメを再生する 初期化もするで
	public void play() {
		//アニメの初期化やで...やで......
		_anime.enabled = true;
		_anime.Play(stInfo.fullPathHash,0,0);
		
	}

	//アニメを停止する
	public void stop() {
		_anime.enabled = false;
	}
}
