/*
 * Keeps a stack of open menus keyed by depth from 1 upward. addMenu hides the current top and
 * shows the new menu, and backMenu hides and removes the top and shows the one below. When the
 * stack empties, reset runs, which fires endCall once and then clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// menu画像のManager
/// </summary>
public class MenuManager : MonoBehaviour {
    public static MenuManager Instance { get; set; }

    public UnityAction endCall { get; set; }

    private int nowHierarchy;
    private Dictionary<int, MenuManagerBase> list = new Dictionary<int, MenuManagerBase>();


    void Awake() {
        Instance = this;
    }

    public void addMenu(MenuManagerBase m) {
        //リストに登録するためだけの処理
        if (nowHierarchy > 0) {
            // A null entry can be stored; activePage ignores null, so nothing is shown or hidden
            // for it.
            activePage(list[nowHierarchy], false);
        }
        //リストに登録
        nowHierarchy++;
        list.Add(nowHierarchy, m);

        activePage(m, true);

        if (m != null) {
            m.running = true;
        }
    }

    public void backMenu() {

        // Needs at least one menu on the stack; at depth 0 this key lookup throws.
        MenuManagerBase m = list[nowHierarchy];
        activePage(m, false);

        list.Remove(nowHierarchy);

        //リスト消すためだけの処理
        nowHierarchy--;
        if (nowHierarchy == 0) {
            reset();
        } else {

            activePage(list[nowHierarchy], true);
        }
    }

    /// <summary>
    /// メニューを閉じる処理
    /// </summary>
    public void reset() {
        list.Clear();
        nowHierarchy = 0;

        if (endCall != null) {
            endCall();
        }

        endCall = null;
    }

    public void activePage(MenuManagerBase m, bool b) {
        //呼び出し画像があったらその画像の表示行うよ
        if (m == null) {
            return;
        }
        
        m.enabled = b;
        m.transform.gameObject.SetActive(b);
    }
}
