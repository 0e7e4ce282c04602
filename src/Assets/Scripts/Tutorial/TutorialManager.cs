/*
 * Switches tutorial panels. play(i, ID) treats Start as a reset, Close as stopping the current
 * page, and Exit as closing and unloading TutorialScene after a second. Any other index opens
 * objects[(int)i - 1], so Run maps to 0, Jump to 1 and ColorChange to 2. The first play of Exit
 * sets nowIndex to Exit, and every later call is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TutorialManager : MonoBehaviour
{

	public enum Index
	{
		Start,Run,Jump,ColorChange,Close,Exit,LevelUp,
	}

	[SerializeField] Animator anime = null;

	[SerializeField] TutorialAnime [] objects = null;

	public static TutorialManager Instance{ get; set; }
	Index nowIndex;
	bool needClose = false;

	bool ending = false;

	/// <summary>
	/// チュートリアルの表示を切り替える
	/// </summary>
	public void play(Index i,int ID)
	{
		if(nowIndex == Index.Exit) {
			return;
		}
		switch(i) {
			case Index.Start:
				needClose = false;
			break;
			case Index.Close:
				if(needClose) {
					// nowIndex is the last opened page, so Jump, which is 2, stops objects[1].
					objects[(int)nowIndex-1].stop();
				}
				anime.SetTrigger("close");
				needClose = false;
			break;
			case Index.Exit:
				anime.SetTrigger("close");
				StartCoroutine(end());
				needClose = false;
			break;
			default:
				/// 違うカテゴリの説明
				if(nowIndex != i) {
					if(needClose) {
						objects[(int)nowIndex-1].stop();
						anime.SetTrigger("resume");
					}else {
						anime.SetTrigger("open");
						needClose = true;
					}
				}
				objects[(int)i-1].gameObject.SetActive(true);
				objects[(int)i-1].play(ID);
			break;
		}
		nowIndex = i;
	}

	void Awake()
	{
		Instance = this;
	}

	IEnumerator end ()
	{
		float cnt = 1;
		while(cnt > 0) {
			cnt -= Time.deltaTime;
			yield return null;
		}
		SceneManager.UnloadScene("TutorialScene");
	}


}
