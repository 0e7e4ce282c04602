/*
 * Offers continue and new game for story mode, and hides continue when the save has not reached
 * the prologue. Choosing either starts run. run fades the main canvas out, then loads
 * PrologueScene for a new game or MainScene at the last saved world for continue, before unloading
 * TitleScene. Starting over on an existing save asks for confirmation and clears the story save
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class TitleStoryMenu : MenuManagerBase
{
    /// <summary>
    /// カーソルに反応して切り替わる
    /// </summary>
    private enum Page
    {
        CONTINUE,
        NEW_GAME,
    }

    [SerializeField]
    private CanvasGroup mainCanvas;

    [SerializeField]
    private MenuManagerBase[] nextMenu;

    /// <summary>
    /// end blocks further choices once run has started; firstGame is true while the saved progress
    /// is below PROLOGUE.
    /// </summary>
    private bool end, firstGame;

    public override void init()
    {
        base.init();

        clearCheck();

        // The cursor starts on NEW_GAME for a first game, since CONTINUE is hidden then, and on
        // CONTINUE otherwise.
        firstSetPage(firstGame ? (int)Page.NEW_GAME : (int)Page.CONTINUE);
    }

    //ゲームスタート可能かをみる
    private void clearCheck()
    {
        firstGame = SaveDataManager.Instance.getGameData().gameProgress < SaveDataManager.GameProgress.PROLOGUE;//ゲームの進行状況を確認
        if (firstGame)//初めてならNEW GAMEを通さずゲームスタート
        {
            menus[(int)Page.CONTINUE].gameObject.SetActive(false);//CONTINUEを消す
        }
    }

    public override void nowDraw()
    {
        // Each time the menu is drawn it sets running and re-runs clearCheck instead of calling
        // the base nowDraw.
        running = true;
        clearCheck();
    }

    /// <summary>
    /// 選択時に呼ばれるコールバック関数
    /// </summary>
    /// <param name="no"></param>
    public override void choosed(int no)
    {
        // Choices are ignored once run has begun, so another confirm during the fade cannot start
        // a second transition.
        if (end) { return; }

        base.choosed(no);

        switch ((Page)no)
        {
            case Page.CONTINUE:
                {
                    StartCoroutine(run(false));
                }
                break;
            case Page.NEW_GAME:
                {
                    if (!firstGame)
                    {
                        // With existing progress, NEW_GAME asks first. The dialog's null menu
                        // entry is popped on close, and only choice 0 clears the save and starts
                        // the new game.
                        MenuManager.Instance.addMenu(null);
                        DialogManager.Instance.play(LanguageManager.Instance.getUIArray()["title_init_game"], false, (s) =>
                        {
                            MenuManager.Instance.backMenu();                       
                            DialogManager.Instance.unload();
                            if (s == 0)
                            {
                                SaveDataManager.Instance.gameSaveDataClear();
                                StartCoroutine(run(true));
                            }
                        });
                    }
                    else
                    {
                        StartCoroutine(run(true));
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 画面遷移
    /// </summary>
    /// <returns></returns>
    private IEnumerator run(bool first)
    {
        // end and the touch block are both set as soon as the transition begins.
        end = true;
        TouchBlockManager.blockOn(true);

        running = false;
        Vector2 v = Vector2.one;
        // Fades mainCanvas alpha from 1 to 0 by 0.02 per frame, about 50 frames, clamped at 0.
        while (v.x > 0)
        {
            v.x -= 0.02f;
            if (v.x < 0) { v.x = 0; }
            v.y = v.x;
            mainCanvas.alpha = v.x;
            yield return null;
        }
        InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.Story;


        SaveDataManager save = SaveDataManager.Instance;//書き込み設定

        if (first)//初めて
        {
            AsyncOperation async = SceneManager.LoadSceneAsync("PrologueScene", LoadSceneMode.Additive);
            while (!async.isDone)
            {
                yield return null;
            }
        }
        else if (!first)//続きから
        {
            AsyncOperation async = SceneManager.LoadSceneAsync("MainScene", LoadSceneMode.Additive);
            while (!async.isDone)
            {
                yield return null;
            }
            // lastWorld is stored as a name and parsed case-insensitively into WorldObject.World;
            // -1 and a null callback are passed for the other arguments.
            MainScStart.Instance.changeWorld((WorldObject.World)System.Enum.Parse(typeof(WorldObject.World), save.getGameData().lastWorld, true), -1, null);
        }
        SceneManager.UnloadScene("TitleScene");
    }

    public override void cansel()
    {
        base.cansel();
    }
}
