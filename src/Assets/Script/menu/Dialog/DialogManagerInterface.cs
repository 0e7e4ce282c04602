/*
 * Drives the dialog window. play sets the text and callback, then a coroutine opens the window and
 * places the box cursor, either on a single OK choice or on Yes or No. chooseChooser plays a
 * sound, closes the window and hands the chosen index to the stored callback once the scale
 * reaches 0. nowType keeps the current layout across calls, so setCursor can skip repeated work
 * and keep the cursor silent on its first use.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// ダイアログの実装部分
/// </summary>
public class DialogManagerInterface : MonoBehaviour {
    /// <summary>
    /// 選択肢の種類
    /// </summary>
    enum Type {
        YES,
        NO,
        OK,
        Default,
    }

    public static DialogManagerInterface Instance { get; set; }
    [SerializeField]
    private Text mainText;
    [SerializeField]
    private Text[] choosers;
    [SerializeField]
    private GameObject[] chooserObject;
    [SerializeField]
    private BoxCursor boxCursor;
    [SerializeField]
    private Animator anime;

    /// <summary>
    /// Only the latest play call's callback is kept, and each chooseChooser call invokes it once.
    /// </summary>
    private UnityAction<int> callBack;

    private int chooseNo = -1;

    private Type nowType = Type.Default;

    void Awake() {
        Instance = this;
    }

    /// <summary>
    /// OK選択肢のみのウィンドウを呼ぶ
    /// </summary>
    public void play(string text, UnityAction<int> in_call) {

        // The cursor stays hidden until the open animation finishes. The OK layout is set up right
        // away, without cursor animation.
        boxCursor.getImage().enabled = false;

        //初期化
        mainText.text = text;
        setCursor(Type.OK, false);

        callBack = in_call;

        StartCoroutine(waiting());
    }

    /// <summary>
    /// YesNo選択肢のウィンドウを呼ぶ
    /// </summary>
    public void play(string text, bool firstCursorYes, UnityAction<int> in_call) {
        boxCursor.getImage().enabled = false;

        mainText.text = text;

        callBack = in_call;

        StartCoroutine(choosing(firstCursorYes ? Type.YES : Type.NO));
    }

    //selectでウィンドウ開いて入力受付までの動き
    private IEnumerator waiting() {
        anime.Play("open");
        // Opening counts as finished when the x scale reaches 1, not by animator state.
        while(anime.transform.localScale.x < 1f) {
            yield return null;
        }
        boxCursor.setForcus(choosers[0].transform.GetComponent<RectTransform>(), false);
        boxCursor.getImage().enabled = true;
    }

    private IEnumerator choosing(Type yesNo) {
        anime.Play("open");
        while (anime.transform.localScale.x < 1f) {
            yield return null;
        }
        // sound is false, so the first placement of the cursor is silent.
        setCursor(yesNo, false, false);
        boxCursor.getImage().enabled = true;
    }

    /// <summary>
    /// カーソル移動処理
    /// </summary>
    private void setCursor(Type t, bool anime, bool sound) {
        // If the type matches the last one, labels, visibility and cursor are left as they are.
        if (nowType == t) {
            return;
        }
        else if (nowType == Type.Default) {
            // Coming from Default, the first layout never plays the cursor sound.
            sound = false;
        }

        //書き込み
        nowType = t;
        if (sound) {
            SoundManager.Instance.play(SoundLibrary.SE.cursor);
        }
        choosers[0].gameObject.SetActive(true);
        choosers[1].gameObject.SetActive(t != Type.OK);

        if (t == Type.OK) {
            //OKのみ表示
            choosers[0].text = LanguageManager.Instance.getUIArray()["ok"];
            chooserObject[1].gameObject.SetActive(false);
            boxCursor.setForcus(choosers[0].transform.GetComponent<RectTransform>(), anime);
        }
        else {
            //yesNoにするためのセッティング
            choosers[0].text = LanguageManager.Instance.getUIArray()["yes"];
            chooserObject[1].gameObject.SetActive(true);

            // YES is 0 and NO is 1, so the enum value doubles as the choosers index: YES focuses
            // choosers[0] and NO focuses choosers[1].
            chooseNo = (int)t;
            boxCursor.setForcus(choosers[chooseNo].transform.GetComponent<RectTransform>(), anime);
        }

    }

    private void setCursor(Type t, bool anime) {
        setCursor(t, anime, true);
    }

    /// <summary>
    /// ボタンを押したときに閉じていった後で結果返す
    /// </summary>
    public void chooseChooser(int no) {
        StartCoroutine(closeUp(no));
    }

    //ウィンドウ閉じるときのあれ
    private IEnumerator closeUp(int no) {
        // Index 0 gets the ok sound; every other index gets the cancel sound.
        if (no == 0) {
            //ok
            SoundManager.Instance.play(SoundLibrary.SE.ok);
        } else {
            SoundManager.Instance.play(SoundLibrary.SE.cansel);
        }
        anime.Play("close");
        // The callback waits until the close animation has shrunk the x scale to 0.
        while (anime.transform.localScale.x > 0f) {
            yield return null;
        }
        if (callBack != null) {
            callBack(no);
        }
    }

}
