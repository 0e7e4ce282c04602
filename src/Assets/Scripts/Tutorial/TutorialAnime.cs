/*
 * Base class for tutorial pages. Start hides every box, play makes the canvas opaque, records the
 * index and slides boxes[index] in from the left, and stop hides all boxes again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialAnime : MonoBehaviour
{

	[SerializeField] Transform [] boxes = null;

	[SerializeField] protected CanvasGroup canvasGroup = null;

	protected int nowIndex = -1;

	void Start()
	{
		foreach(Transform t in boxes) {
			t.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// チュートリアルを表示する
	/// </summary>
	public virtual void play (int in_index)
	{
		canvasGroup.alpha = 1;
		nowIndex = in_index;
		StartCoroutine(run(boxes[in_index]));
	}
	/// <summary>
	/// コルーチンのrun
	/// </summary>
	IEnumerator run (Transform t)
	{
		t.gameObject.SetActive(true);
		Vector3 pos = t.localPosition;
        pos.x = -800;
		while(pos.x < 0) {
			// Dividing by 1.1 each frame eases x from -800 toward 0, snapping once it passes -2,
			// which takes about 63 frames.
			pos.x /= 1.1f;
			if(pos.x >= -2) {
				pos.x = 0;
			}
			t.localPosition = pos;
			yield return null;
		}
	}
	/// <summary>
	/// とまれ
	/// </summary>
	public void stop ()
	{
		foreach(Transform t in boxes) {
			t.gameObject.SetActive(false);
		}
	}
}
