/*
 * Drives one shared X-button prompt for several requesters. play shows the text, stores it under a
 * new ID and returns that ID. close removes an ID and shows the newest remaining text, or closes
 * when none are left. pushCheck consumes a pending pushButton flag or polls X.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XButtonManager : MonoBehaviour
{

    [SerializeField] Text baseText = null;

    [SerializeField] Animator anime = null;

    int openCount = 0;

    int countID = 0;

    Dictionary<int,string> list = new Dictionary<int, string>();

    [SerializeField] TutorialGuideIcon guideIcon;
    [SerializeField] RectTransform plate = null;

    public static XButtonManager Instance { get; set; }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 新たに一つ文字を表示する
    /// </summary>
    public int play(string text)
    {
        baseText.text = text;
        /// 登録にきゃんせるできるようにしとく
        openCount++;
        countID++;
        list.Add(countID,text);
        // Only the first open plays the opening animation; further requests just replace the text.
        if(openCount <= 1) {
            StartCoroutine(openCall());
        }
        backSizeInit();
        return countID;
    }

    public void close(int no)
    {
        // An unknown or already closed ID returns early, so a double close cannot drive openCount
        // below the number of entries.
        if(list.ContainsKey(no)) {
            list.Remove(no);
        }else {
            /// どんくさ
            return;
        }
        openCount--;
        if(openCount <= 0) {
            anime.Play("close_x");
        }else {
            /// 最後に登録したやつを探す
            int near = -1;
            // Finds the largest remaining ID; with IDs 1, 2 and 3 open and 3 closed, text 2 is
            // shown.
            foreach(KeyValuePair<int,string> dic in list) {
                if(near < dic.Key) {
                    near = dic.Key;
                }
            }
            baseText.text = list[near];
            backSizeInit();
        }
    }

    IEnumerator openCall()
    {
        /// 一回まつで
        yield return null;
        anime.Play("open_x");
        yield return null;
        backSizeInit();
    }

    public void forceClose()
    {
        if(list.Count <= 0) return;
        anime.Play("close_x");
        list.Clear();
        openCount = 0;
        // Resetting countID means IDs handed out before a force close can collide with new ones.
        countID = 0;
    }

    bool buttonPushed = false;
    public void pushButton()
    {
        buttonPushed = true;
    }
    public bool pushCheck()
    {
        if(buttonPushed) {
            buttonPushed = false;
            return true;
        }
        return KeyConfig.GetButtonDown("X");
    }

    /*---帯を整える---*/

    void backSizeInit()
    {
        StartCoroutine(initSize());
    }

    IEnumerator initSize()
    {
        // Waits a frame before reading the text's size, then pads it by 40 by 30; a 200 by 50 text
        // gives a 240 by 80 plate.
        yield return null;
        Vector2 size = baseText.transform.GetComponent<RectTransform>().sizeDelta;
        size.x += 40;
        size.y += 30;
        plate.sizeDelta = size;
    }
}
