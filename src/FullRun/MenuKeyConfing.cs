/*
 * Runs the key-config menu: choosing an action row starts rebinding its keyboard key or its pad
 * button, and A and B are kept from sharing a binding. Rows are MenuConfigNode components looked
 * up by Menus index, so the enum order must match the menus array. running is cleared when a
 * rebind starts and set again when its coroutine finishes, which locks the menu meanwhile.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MenuKeyConfing : MenuManagerBase
{
    int HorizontalIndex = 1;

    List<MenuConfigNode> nodeList = new List<MenuConfigNode>();

    public override void init()
    {
        base.init();
        // A row lacking a MenuConfigNode adds a null entry, which updateText skips.
        for (int a = 0; a < menus.Length; a++) nodeList.Add(menus[a].transform.GetComponent<MenuConfigNode>());
    }

    public override void choosed(int no)
    {
        base.choosed(no);
        Menus targetMenu =  (Menus)no;
        switch (targetMenu)
        {
            case Menus.A:
            case Menus.B:
            case Menus.X:
            case Menus.L:
            case Menus.START:
                bool flg = false;
                // If a key in the accepted range went down this frame, the row was chosen from the
                // keyboard and slot 1 (keyboard) is rebound; otherwise slot 2 (pad) is.
                if (Input.anyKeyDown)
                {
                    foreach (KeyCode code in Enum.GetValues(typeof(KeyCode)))
                    {
                        // KeyCode values compare numerically, so this range covers digits, letters
                        // and the punctuation codes numbered between them.
                        if (code < KeyCode.Alpha0 || code > KeyCode.Z) continue;
                        if (Input.GetKeyDown(code))
                        {
                            flg = true;
                            break;
                        }
                    }
                }
                if (flg) inputKey(targetMenu, 1);
                else inputKey(targetMenu ,2);
                break;
            case Menus.INIT:
                KeyConfig.keyInit();
                updateText();
                break;
            case Menus.RETURN:
                cansel();
                break;
        }
    }

    void inputKey(Menus name, int keyOrPad)
    {
        menus[(int)name].transform.GetComponent<MenuConfigNode>().set("???", keyOrPad);
        running = false;
        if (keyOrPad == 1)
        {
            StartCoroutine(waitKey((int)name ,name.ToString()));
        }
        else
        {
            StartCoroutine(waitPad((int)name, name.ToString()));
        }
    }

    IEnumerator waitKey(int index, string name)
    {
        // Waiting one frame keeps the press that chose the row from being taken as the new key,
        // since GetKeyDown only reports the frame a key went down.
        yield return null;

        // Numlock lies outside the accepted range, so it marks "nothing pressed yet" for the loop
        // below.
        KeyCode keyCode = KeyCode.Numlock;

        while (keyCode == KeyCode.Numlock)
        {
            if (Input.anyKeyDown)
            {
                foreach (KeyCode code in Enum.GetValues(typeof(KeyCode)))
                {
                    if (code < KeyCode.Alpha0 || code > KeyCode.Z) continue;
                    if (Input.GetKeyDown(code))
                    {
                        keyCode = code;
                        break;
                    }
                }
            }
            yield return null;
        }

        bool act = true;
        // If the new key matches the other button's keyboard text, the change is dropped and the
        // warning dialog is shown.
        if (name == "A")
        {
            if (cInput.GetText("B", 1) == keyCode.ToString())
            {
                notA2B();
                act = false;
            }
        }
        else if (name == "B")
        {
            if (cInput.GetText("A", 1) == keyCode.ToString())
            {
                notA2B();
                act = false;
            }
        }

        if (act)
        {
            // Only the keyboard slot changes; the current pad text is passed back unchanged.
            cInput.ChangeKey(name, keyCode.ToString(), cInput.GetText(name, 2));
            yield return null;
        }

        nodeList[index].set(cInput.GetText(name, 1), 1);
        running = true;
        updateText();
    }

    IEnumerator waitPad(int index, string name)
    {
        // The old pad binding is kept so it can be restored if A and B end up sharing a button.
        string backName = cInput.GetText(name, 2);
        cInput.ChangeKey(name, 2, false, false, false, true, false);
        // Polls once per frame until the slot's text is no longer ". . .".
        while (cInput.GetText(name, 2) == ". . .")
        {
            yield return null;
        }
        Debug.Log(backName + " - " + cInput.GetText(name, 2));

        if (name == "A" || name == "B")
        {
            if (cInput.GetText("A", 2) == cInput.GetText("B", 2))
            {
                cInput.ChangeKey(name, cInput.GetText(name, 1), backName);
                notA2B();
            }
        }

        nodeList[index].set(cInput.GetText(name, 2), 2);
        running = true;
        updateText();
    }

    void updateText()
    {
        foreach(MenuConfigNode node in nodeList)
        {
            if (node != null) node.updateText();
        }
    }

    void notA2B()
    {
        // Pushes an empty menu entry while the dialog is up; the dialog callback pops it and
        // unloads the dialog. The message's "%%%" is replaced with A's keyboard text.
        MenuManager.Instance.addMenu(null);
        string text = LanguageManager.Instance.getConfigArray()["atten"].Replace("%%%", cInput.GetText("A", 1));
        DialogManager.Instance.play(text, (int dNo) =>
        {
            MenuManager.Instance.backMenu();
            DialogManager.Instance.unload();
        });
    }

    public override void cansel()
    {
        // Leaving is refused while A and B share a keyboard key or a pad button; the warning
        // dialog is shown instead.
        bool flg = false;
        if (cInput.GetText("A", 1) == cInput.GetText("B", 1)) flg = true;
        else if (cInput.GetText("A", 2) == cInput.GetText("B", 2)) flg = true;
        if (flg)
        {
            notA2B();
            return;
        }
        base.cansel();
    }

    enum Menus : int
    {
        A,
        B,
        X,
        L,
        START,
        INIT,
        RETURN
    }
}
