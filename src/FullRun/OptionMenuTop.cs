/*
 * Runs the options top menu. init registers it and keeps input and the cursor off until the open
 * animation ends. Choices push the sound, graphic, key-config or language submenu, and Return
 * plays the close animation before leaving and unloading the options scene. Resetting game data
 * goes through two confirmation dialogs before the hard clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Vectrosity;

public class OptionMenuTop : MenuManagerBase
{
    [SerializeField]
    MenuManagerBase[] nextMenu;
    [SerializeField]
    Animator anime;

    [SerializeField]
    GameObject returnButton;

    public override void init()
    {
        base.init();
        MenuManager.Instance.addMenu(this);


        if (cursorObj != null) cursorObj.gameObject.SetActive(false);
        StartCoroutine(openAnime("open", () => {
            running = true;
            if (cursorObj != null)
            {
                cursorObj.gameObject.SetActive(true);
                cursorObj.setForcus(menus[0].GetComponent<RectTransform>(), false);
            }
            if (returnButton != null) returnButton.SetActive(true);
        }));
    }

    /// <summary>
    /// Waits a frame, locks input and plays the named state, then waits another frame so the
    /// Animator reports that state. It then polls until the state's normalized time reaches 1 and
    /// runs the callback.
    /// </summary>
    IEnumerator openAnime(string anime_name, UnityAction call)
    {
        yield return null;
        running = false;
        anime.Play(anime_name);
        yield return null;
        while (anime.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            yield return null;
        }
        if (call != null) call();
    }

    public override void choosed(int no)
    {
        base.choosed(no);

        switch ((Menus)no)
        {
            case Menus.SOUND:
                MenuManager.Instance.addMenu(nextMenu[0]);
                break;
            case Menus.GRAPHIC:
                MenuManager.Instance.addMenu(nextMenu[1]);
                break;
            case Menus.KEY_CONFIG:
                MenuManager.Instance.addMenu(nextMenu[2]);
                break;
            case Menus.LANGUAGE:
                MenuManager.Instance.addMenu(nextMenu[3]);
                break;
            case Menus.GAME_INIT:
                // An empty menu entry is pushed while the dialogs are open; every path ends in
                // dialogCansel, which pops it and unloads the dialog.
                MenuManager.Instance.addMenu(null);
                DialogManager.Instance.play(LanguageManager.Instance.getUIArray()["delete_data1"], false ,(int s) => {
                    // saveDataHardClear runs only when both confirmations return button 0; any
                    // other answer at either step closes without clearing.
                    if (s == 0)
                    {
                        DialogManager.Instance.play(LanguageManager.Instance.getUIArray()["delete_data2"], false, (int s2) =>
                         {
                             if (s2 == 0)
                             {
                                 SaveDataManager.Instance.saveDataHardClear();
                                 DialogManager.Instance.play(LanguageManager.Instance.getUIArray()["delete_data3"], (int dno) =>
                                 {
                                     dialogCansel();
                                 });
                             }
                             else
                             {
                                 dialogCansel();
                             }
                         });
                    }
                    else
                    {
                        dialogCansel();
                    }
                });
                break;
            case Menus.RETURN:
                running = false;
                cansel();
                break;
        }
    }

    void dialogCansel()
    {
        MenuManager.Instance.backMenu();
        DialogManager.Instance.unload();
    }

    public void DrawReview()
    {
        TitleUpdate.Instance.drawReview();
    }

    public override void cansel()
    {
        // The return button is hidden before the close animation starts; base.cansel and the scene
        // unload wait until the animation ends.
        if (returnButton != null) returnButton.gameObject.SetActive(false);
        StartCoroutine(openAnime("close", () =>
        {
            base.cansel();
            SceneManager.UnloadScene("OptionScene");
        }));
    }

    /// <summary>
    /// Values index the menus array, so the order must match the inspector order.
    /// </summary>
    enum Menus
    {
        SOUND,
        GRAPHIC,
        KEY_CONFIG,
        LANGUAGE,
        GAME_INIT,
        RETURN
    }
}
