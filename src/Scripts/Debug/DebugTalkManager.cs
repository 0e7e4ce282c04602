/*
 * Plays every line of one language category through TalkingManager, one entry at a time. The
 * category name is read from the input field, and the current key is shown in handleText.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class DebugTalkManager : MonoBehaviour {

	[SerializeField]
	private InputField field;

	[SerializeField]
	private Text handleText;

	UnityEngine.Events.UnityAction call;

	IEnumerator talkRoutine;

	void Start()
	{
		field.text = "Talking";
	}

	/// <summary>
	/// Pushs the button.
	/// </summary>
	public void pushButton()
	{
		// Pressing the button again stops the previous run, so only one playback runs at a time.
		if (talkRoutine != null) {
			StopCoroutine (talkRoutine);
		}

		talkRoutine=running ();
		StartCoroutine (talkRoutine);
	}

	IEnumerator running()
	{
		Dictionary<string,string> dic=null;

		try
		{
			// Parsing ignores case. An unknown name throws, which is caught and logged, and then
			// nothing plays.
			dic = LanguageManager.Instance.getWithString((LanguageManager.Category)Enum.Parse(typeof(LanguageManager.Category), field.text, true));
		}
		catch
		{
			Debug.Log("失敗");
			dic=null;
		}

		if( dic != null)
		{
			foreach (string texts in dic.Keys) {
				bool flag=false;
				handleText.text=texts;

				// Each entry is split into pages at "<br>" followed by the platform newline.
				TalkingManager.Instance.play(dic[texts].Split(new string[]{"<br>"+Environment.NewLine},StringSplitOptions.None),Color.black,
				                             ()=>{ flag = true;});

				// Waits frame by frame until TalkingManager calls back, so entries play one after
				// another.
				while(!flag)
				{
					yield return null;
				}
			}
		}
		yield return null;
	}

}
