/*
 * Runs a paged dialogue. play starts the talking coroutine, which shows each string of the array
 * in turn and alternates between two TalkingNode panels, so the outgoing page closes while the
 * next one opens. A page advances when A, B or X is pressed or okuriPage has set the okuri flag,
 * after a short cooldown. After the last page is dismissed it closes the panel, waits, invokes the
 * callback and unloads TalkScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TalkingManagerInterface : MonoBehaviour
{

	[SerializeField] TalkingNode [] flowAnime = null;

	/// <summary>許可を出すアニメーション</summary>
	[SerializeField] Animator allowAnime;

	[SerializeField] Image okuriPlate = null;

	int switchNo = 0;

	bool okuri = false;

	public static TalkingManagerInterface Instance { get; set; }
	void Awake ()
	{
		Instance = this;
	}
	public void play (string[] text, Color c, UnityAction in_call)
	{
		StartCoroutine (talking (text, c, in_call));
	}
	void change (string text, Color c)
	{
		flowAnime [switchNo].end ();
		// XOR with 1 toggles switchNo between 0 and 1, so flowAnime needs at least two entries.
		switchNo ^= 1;
		flowAnime [switchNo].play (text, c);
	}
	IEnumerator talking (string [] texts, Color c, UnityAction in_call)
	{
		int cnt = 0;
		float time = 0.4f;
		// texts must hold at least one string, or this index fails.
		change (texts [cnt], c);
		cnt++;
		allowAnime.Play ("talk_allow");
		if (okuriPlate != null) {
			okuriPlate.enabled = true;
		}
		// This wait counts frames, not seconds: 0.4 / 0.02 gives 20 frames at any frame rate.
		while (time > 0) {
			time -= 0.02f;
			yield return null;
		}
		okuri = false;
		// The break below is the real exit: with 3 texts, presses show pages 1 and 2, and a third
		// press leaves the loop.
		while (cnt < texts.Length + 1) {
			if (time >= 0) {
				/// 回す時間
				time -= Time.deltaTime;
			}
			if (time <= 0) {
				/// 送るキーが押されたら
				if (KeyConfig.GetButtonDown ("A") || KeyConfig.GetButtonDown ("B") || KeyConfig.GetButtonDown ("X") || okuri) {
					if (cnt >= texts.Length) {
						break;
					}
					change (texts [cnt], c);
					cnt++;
					time = 0.2f;
					okuri = false;
				}
			}
			yield return null;
		}
		allowAnime.Play ("idle");
		flowAnime [switchNo].end ();
		time = 0.3f;
		while (time > 0) {
			time -= 0.02f;
			yield return null;
		}
		if (okuriPlate != null) {
			okuriPlate.enabled = false;
		}
		okuri = false;
		if (in_call != null) {
			/// 終了関数を呼ぶ
			in_call ();
		}
		SceneManager.UnloadScene ("TalkScene");
	}
	public void okuriPage ()
	{
		okuri = true;
	}
}
