/*
 * A level trigger that shows a tutorial page. Outside Story mode it deactivates at Start. When an
 * object tagged Player enters, it asks TutorialManager to play its index and ID. singleAction
 * limits it to one firing. LevelUp is ignored, and a missing manager deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu ("Scripts/Tutorial/Tutorial Object")]
public class TutorialObject : MonoBehaviour
{

	/// <summary>通し番号</summary>
	[SerializeField] int ID = 0;

	/// <summary>チュートリアルの種類</summary>
	[SerializeField] TutorialManager.Index index = TutorialManager.Index.Run;

	/// <summary>チュートリアルのレベル</summary>
	[SerializeField] int tutorialLevel = 0;

	/// <summary>一回だけ発動する</summary>
	[SerializeField] bool singleAction = true;

	/// <summary>一回でも表示した</summary>
	bool draw = false;

	void Start()
	{
		if(InterfaceManager.Instance.gameMode != InterfaceManager.GameMode.Story) {
			gameObject.SetActive (false);
			return;
		}
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (!draw && other.gameObject.tag == "Player") {
            /// 一回しかやらないフラグ
			if (singleAction) {
				draw = true;
			}
			play ();
		}
	}
	void play ()
	{
		if (index == TutorialManager.Index.LevelUp) {
			/// 使わんよー
			return;
		}
		if (TutorialManager.Instance == null) {
			gameObject.SetActive (false);
			return;
		}
		TutorialManager.Instance.play (index, ID);
	}
}
