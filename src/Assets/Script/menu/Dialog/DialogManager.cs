/*
 * Loads DialogScene additively on the first request, then forwards each play call to
 * DialogManagerInterface, whose Instance exists only once that scene has loaded. unload removes
 * the scene and clears the flag, so the next play loads it again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// ダイアログのマネージャー
/// </summary>
public class DialogManager : MonoBehaviour {

    public static DialogManager Instance { get; set; }

    private bool active = false;

    void Awake() {
        Instance = this;
    }

    public void play(string text, UnityAction<int> call) {
        StartCoroutine(load(
            () => {
                DialogManagerInterface.Instance.play(text, call);
            }));
    }

    public void play(string text, bool firstCursorYes, UnityAction<int> call) {
        StartCoroutine(load(
            () => {
                DialogManagerInterface.Instance.play(text, firstCursorYes, call);
            }));
    }

    private IEnumerator load(UnityAction call) {
        // When the scene is already loaded this is skipped, so the forward happens in the same
        // frame.
        if (!active) {
            //シーン呼び出し
            AsyncOperation sc = SceneManager.LoadSceneAsync("DialogScene", LoadSceneMode.Additive);
            while (!sc.isDone) {
                yield return null;
            }

            active = true;
        }

        //呼び出し終わり
        call();
    }

    public void unload() {
        SceneManager.UnloadScene("DialogScene");
        active = false;
    }
}
