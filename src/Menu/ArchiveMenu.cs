/*
 * Shows the trophy archive for keyboard play, three trophy slots per page over pages 0 to 4. Awake
 * registers the menu, adds a box cursor and fills the slots, then plays the open animation. Input
 * waits for running, which turns true after that animation, or after the completion dialog closes
 * if every trophy is unlocked. cansel plays the close animation, leaves the menu and unloads
 * ArchiveScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class ArchiveMenu : MonoBehaviour {
	const int ARCHIVE_MAX = 14 - 1;

	[SerializeField] private GameObject baseLay;
	[SerializeField] private Text descText;

	private BoxCursor boxCursor;

	[SerializeField] private GameObject[] allowObj;
	[SerializeField] private InputSetsuna setsuna;
	[SerializeField] private Animator anime;

	private int nowIndex;
	private int backIndex;

	[SerializeField] private ArchiveMenuNode[] menuList ;

	private int nowBoxIndex;
	private int backBoxIndex;

	bool running;

	int initer=2;

	void Awake () {
		MenuManager.Instance.addMenu (null);

		// The cursor is a copy of the shared prefab. ignoreLayout stops the layout group under
		// baseLay's parent from placing it, so only setForcus moves it.
		boxCursor = Instantiate (MenuManagerBase.getBaseCursor ()).transform.GetComponent<BoxCursor> ();
		boxCursor.gameObject.AddComponent<LayoutElement>();
		boxCursor.transform.GetComponent<LayoutElement> ().ignoreLayout = true;
		boxCursor.transform.SetParent (baseLay.transform.parent, false);

		updateMenu ();

		descText.text=menuList [0].description;

		running = false;

		StartCoroutine (openAnime ("open", () => {
			bool allTrophy=true;

			foreach ( SaveDataManager.TrophyData.Trophy  n  in System.Enum.GetValues(typeof(SaveDataManager.TrophyData.Trophy )) ) {
				if(!SaveDataManager.Instance.getTrophyData ().isActivated (n)) {
					allTrophy=false;
					break;
				}
			}

			if(allTrophy) {
				// The dialog gets its own addMenu entry, and the dialog callback releases it with
				// backMenu before input resumes.
				MenuManager.Instance.addMenu (null);
				DialogManager.Instance.play (LanguageManager.Instance.getTrophyTextArray () ["trophy_end"],(Dno)=>{
					MenuManager.Instance.backMenu();
					DialogManager.Instance.unload();
					running=true;
				});
			} else {
				running = true;
			}
		}));
	}

	/// <summary>
	/// Waits a frame, blocks input and starts the named state. It waits one more frame before
	/// polling, so normalizedTime belongs to the new state; call runs once that value reaches 1.
	/// </summary>
	IEnumerator openAnime (string anime_name,UnityAction call) {
		yield return null;
		running = false;

		anime.Play (anime_name);
		yield return null;

		while (anime.GetCurrentAnimatorStateInfo (0).normalizedTime < 1) {
			yield return null;
		}

		if (call != null) {
			call ();
		}
	}

	void Update () {
		if (!running) {
			return;
		}
			
		// initer starts at 2, so the cursor lands on the first slot on the second running frame.
		if (initer > 0) {
			initer--;
			if(initer==0) {
				boxCursor.setForcus (menuList [0].transform.GetComponent<RectTransform> ());
			}
			return;
		}
	}

	void updateMenu () {
		bool flag=false;
		for(int i=0;i<3;i++) {
			// A slot shows only while its trophy number, nowBoxIndex * 3 + i, is at most 14; on
			// page 4 the slots are 12, 13 and 14.
			flag = (nowBoxIndex * 3 + i <= 14);
			if(menuList [i].gameObject.activeSelf!=flag) {
				menuList [i].gameObject.SetActive (flag);
			}
			if(menuList [i].gameObject.activeSelf) {
				menuList [i].setTitle (nowBoxIndex * 3 + i);
			}
		}
	}

	public void pushMenuButton (int ID) {
		boxCursor.setForcus (menuList[ID].transform.GetComponent<RectTransform> (),true);
		descText.text = menuList [ID].description;
	}

	public void pushBoxButton (int ID) {
		// ID is added to the page as an offset, then clamped to 0..4; for example, -1 on page 0
		// stays at 0.
		nowBoxIndex += ID;
		if(nowBoxIndex<0) {
			nowBoxIndex=0;
		}
		if (nowBoxIndex >= 4) {
			nowBoxIndex = 4;
		}
		updateMenu ();
		boxCursor.setForcus (menuList [ 0].transform.GetComponent<RectTransform> (),true);
	}

	void debugClear () {
		if (KeyConfig.GetButton ("A") && KeyConfig.GetButton ("START")) {
			SaveDataManager.Instance.getTrophyData ().unlock ((SaveDataManager.TrophyData.Trophy)nowIndex);
			SaveDataManager.Instance.save ();
		}
	}

	public void cansel () {
		if (!running) {
			return;
		}
		
		SoundManager.Instance.play (SoundLibrary.SE.cansel);
		StartCoroutine (openAnime ("close", () => {
			MenuManager.Instance.backMenu ();
			SceneManager.UnloadScene ("ArchiveScene");
		}));
	}
}
