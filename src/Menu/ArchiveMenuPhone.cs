/*
 * Builds the touch version of the trophy archive as a scrolling list with one cloned node per
 * Trophy enum name. Touch stays blocked from Awake until the open animation ends. Tapping a node
 * moves the cursor into it and shows its description. After opening, the completion dialog appears
 * when every trophy is unlocked, and touchBlock covers the screen while it is up. cansel mirrors
 * the keyboard archive's close and unload.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ArchiveMenuPhone : MonoBehaviour {
	[SerializeField] GameObject baseObject;
	List<ArchiveMenuNode> indexList=new List<ArchiveMenuNode>();

	[SerializeField] Text descText;
	[SerializeField] RectTransform cursorObj;

	[SerializeField] Animator anime;

	[SerializeField] Scrollbar scroll;
	[SerializeField] GameObject touchBlock;

	void Awake () {
		MenuManager.Instance.addMenu (null);
		TouchBlockManager.blockOn (true);
	}

	void Start () {
		for(int i=0;i<System.Enum.GetNames(typeof(SaveDataManager.TrophyData.Trophy)).Length;i++) {
			var obj = Instantiate (baseObject);
			obj.SetActive (true);
			obj.transform.SetParent (baseObject.transform.parent, false);

			var node = obj.transform.GetComponent<ArchiveMenuNode> ();
			node.setTitle (i);

			indexList.Add (node);
			// The loop index is copied so each listener keeps its own node number instead of the
			// shared loop variable.
			int no = i;
			obj.transform.GetComponent<Button> ().onClick.AddListener (() => setIndex (no));
		}
		setIndex (0);

		StartCoroutine (openAnime ("open", () => {
			TouchBlockManager.blockOn (false);
			scroll.value = 1;

			bool allTrophy=true;

			foreach ( SaveDataManager.TrophyData.Trophy  n  in System.Enum.GetValues(typeof(SaveDataManager.TrophyData.Trophy )) ) {
				if(!SaveDataManager.Instance.getTrophyData ().isActivated (n)) {
					allTrophy=false;
					break;
				}
			}

			if(allTrophy) {
				touchBlock.SetActive(true);
				
				MenuManager.Instance.addMenu (null);
				DialogManager.Instance.play (LanguageManager.Instance.getTrophyTextArray () ["trophy_end"],(Dno)=>{
					MenuManager.Instance.backMenu();
					DialogManager.Instance.unload();
					touchBlock.SetActive(false);
				});
			} 
		}));
	}

	public void setIndex (int i) {
		descText.text = indexList [i].description;
		// The cursor becomes a child of the node, takes its size and sits at its center. Its scale
		// is reset because SetParent keeps world scale by default.
		cursorObj.SetParent (indexList [i].transform);
		cursorObj.sizeDelta = indexList [i].transform.GetComponent<RectTransform> ().sizeDelta;
		cursorObj.localPosition =new  Vector2 (0, 0);

		cursorObj.localScale = Vector3.one;
	}

	IEnumerator openAnime (string anime_name,UnityAction call) {
		yield return null;
		anime.Play (anime_name);
		yield return null;
		while (anime.GetCurrentAnimatorStateInfo (0).normalizedTime < 1) {
			// The scrollbar is held at 1 on every frame of the animation.
			if(scroll!=null) {
				scroll.value = 1;
			}
			yield return null;
		}

		if (call != null) {
			call ();
		}
	}

	public void cansel () {
		SoundManager.Instance.play (SoundLibrary.SE.cansel);
		StartCoroutine (openAnime ("close", () => {
			MenuManager.Instance.backMenu ();
			SceneManager.UnloadScene ("ArchiveScene");
		}));
	}
}
