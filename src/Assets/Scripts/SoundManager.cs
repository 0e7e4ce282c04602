/*
 * Plays BGM and SE through two CriAtomSource components, with cue names taken from enum ToString,
 * so enum names must match the cue names. BGM volume is opBgmVolume times manager_volume, a
 * multiplier that fadeVolume moves over time. Only one fade runs at once: play, stop and setVolume
 * each stop bufCoroutine before starting another.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// サウンドの鳴らしを制御してるところ シングルトン
/// </summary>
public class SoundManager : MonoBehaviour {
	//シーンチェンジでサウンドストップを印加
	[SerializeField]
	CriAtomSource criBGM;
	[SerializeField]
	CriAtomSource criSE;

	//一つのBGM専用のコルーチン
	IEnumerator bufCoroutine;

	SaveDataManager.BaseData saveData;

	//マネージャーボリュームはBGMのみに対応してるけど
	float manager_volume = 1.0f;
	public static SoundManager Instance { get; set; }

	void Awake() {
		Instance = this;
		// Keeps the BaseData of whichever manager Instance returns at this moment.
		saveData = SaveDataManager.Instance.getBaseData();
	}

	/// <summary>
	/// BGMの再生用のメソッド。エラー起こすと再生されないので修正して利用してください
	/// </summary>
	public void play(SoundLibrary.BGM bgm) {
		play(bgm, 0);
	}

	public void play(SoundLibrary.BGM bgm, float fade_time) {
		if (bufCoroutine != null) StopCoroutine(bufCoroutine);

		// When nothing is playing or no fade is asked for, the track switches at once; otherwise
		// the current one fades to 0 first.
		if (criBGM.status == CriAtomSource.Status.Stop || fade_time <= 0) {
			criBGM.Stop();
			
			
			//壊しとくbgmは。
			setVolume(1, 0);
			//フェードアウト以外の動作処理
			criBGM.Play(bgm.ToString());
		} else {
			//フェードアウトつける
			bufCoroutine =
			fadeVolume(fade_time, 0, () =>
			{
				criBGM.Stop();
				// Puts the multiplier back to 1 after the fade took it to 0. bufCoroutine is
				// already null here, so this does not stop the running coroutine.
				setVolume(1, 0);
				criBGM.Play(bgm.ToString());
				
			});
			StartCoroutine(bufCoroutine);
		}
	}

	public void stop(float fadeTime) {
		// Nothing is playing, so there is nothing to fade.
		if(criBGM.status == CriAtomSource.Status.Stop) //鳴ってないなら停止の必要はなし
			return;

		if (bufCoroutine != null) StopCoroutine(bufCoroutine);

		bufCoroutine=
		fadeVolume(fadeTime, 0f, () =>
		{
			criBGM.Stop();
			
		});
		StartCoroutine(bufCoroutine);
	}

	public void pause(bool a) {
		criBGM.Pause(a);
	}

	public void setVolume(float vol, float time) {
		if (bufCoroutine != null) StopCoroutine(bufCoroutine);

		if (time <= 0) {
			manager_volume = vol;
			criBGM.volume = saveData.opBgmVolume * manager_volume;
		} else {
			bufCoroutine = fadeVolume(time, vol);
			StartCoroutine(bufCoroutine);
		}
	}

	System.Collections.IEnumerator fadeVolume(float time, float toVolume, UnityAction call = null) {
		if(time <= 0) {
			manager_volume = toVolume;
			criBGM.volume = saveData.opBgmVolume * manager_volume;
		} else {
			float base_volume = saveData.opBgmVolume;
			float base_time = time;
			float now_volume = manager_volume;

			while (time > 0) {
				time -= Time.deltaTime;
				if (time < 0) time = 0;
				// Goes from now_volume to toVolume by the remaining fraction; fading 1 to 0 over 2
				// s gives 0.75 after 0.5 s, and exactly toVolume once time is clamped to 0.
				manager_volume = Mathf.Lerp(toVolume, now_volume, time/(base_time));
				criBGM.volume = saveData.opBgmVolume * manager_volume;

				yield return null;
			}
		}

		// Cleared before the callback so that calls made from it do not stop a finished coroutine.
		bufCoroutine = null;

		if (call != null) call();
	}

	//sE再生 どこからでも操作できる。 
	public void play(SoundLibrary.SE se) {
		play(se ,1);
	}

	public void play(SoundLibrary.SE se,float volume) {
		// The volume is set on the one shared SE source, so each play resets it for that source.
		criSE.volume = saveData.opSEVolume * volume;
		criSE.Play(se.ToString());
	}

	/// <summary>
	/// Pausing the app pauses BGM and stops SEs outright; resuming only unpauses BGM.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		//ポーズ機能
		if (pauseStatus) {
			criBGM.Pause(true);
			criSE.Stop();
		} else {
			criBGM.Pause(false);
		}
	}
}
