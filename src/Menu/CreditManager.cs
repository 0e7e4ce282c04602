/*
 * Runs the credits screen. Awake registers the menu and plays the open animation, and Escape is
 * accepted only once that animation has finished. openURL hands a link to the platform. cansel
 * plays the close animation, then leaves the menu and unloads CreditScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class CreditManager : MonoBehaviour {
	[SerializeField]private GameObject[] menus;
	private int nowIndex;

	[SerializeField] InputSetsuna setsuna;
	[SerializeField] GameObject[] allowObj;
	[SerializeField] Animator anime;
	[SerializeField] Scrollbar bar;

	bool running;

	void Awake () {
		MenuManager.Instance.addMenu (null);
		StartCoroutine (openAnime ("open", () => {
			running = true;
		}));
	}

	// Use this for initialization
	void Start () {
		cursor (0);
		if(bar!=null) {
			bar.value=1;
		}
	}

	// Update is called once per frame
	void Update () {
		if (!running) {
			return;
		}

		if(Input.GetKeyDown(KeyCode.Escape)) {
			// running is cleared first, so holding or repeating Escape starts the close only once.
			running=false;
			cansel ();
		}
	}

	void cursor (int n) {
	}

	public void openURL (string url) {
		Application.OpenURL (url);
	}

	IEnumerator openAnime (string anime_name,UnityAction call) {
		yield return null;
		anime.Play (anime_name);
		yield return null;
		// The scrollbar is held at 1 while the animation plays.
		while (anime.GetCurrentAnimatorStateInfo (0).normalizedTime < 1) {
			yield return null;
			if(bar!=null) {
				bar.value = 1;
			}
		}

		if (call != null) {
			call ();
		}
	}

	public void cansel () {
		SoundManager.Instance.play (SoundLibrary.SE.cansel);
		StartCoroutine (openAnime ("close",()=> {
			MenuManager.Instance.backMenu ();
			SceneManager.UnloadScene ("CreditScene");
		}));
	}
}
