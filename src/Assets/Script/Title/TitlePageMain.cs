/*
 * Root title menu with game start, achievements, options, credits, a purchase link and exit.
 * choosed opens the next menu or loads an additive scene. up() watches for a key-config reset
 * chord and a debug unlock key. Cancel first moves the cursor to exit and quits only when the
 * cursor is already there.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class TitlePageMain : MenuManagerBase
{
    private enum Page
    {
        GAME_START,
        ACHIEVEMENTS,
        OPTION,
        CREDITS,
        BUY_INT,
        EXIT,
    }

    [SerializeField]
    private MenuManagerBase[] nextMenu;

    private bool fadeIn;

    private int nowChoose;

    public override void init()
    {
        base.init();

        // Clears the base running flag right after base initialisation.
        running = false;
    }

    public override void up()
    {
        base.up();

        //キーコンフィグリセット
        if (Input.GetKey(KeyCode.M) && Input.GetKey(KeyCode.R) && Input.GetKey(KeyCode.N))
        {
            // Runs on every call while M, R and N are all held: the key config is re-initialised
            // with keyInit and a notice dialog is shown.
            KeyConfig.keyInit();
            viewDialog(LanguageManager.Instance.getUIArray()["keyconfig_reset"]);
        }

        // Y calls debugUnlock, which does nothing outside debug builds.
        if (Input.GetKey(KeyCode.Y))
        {
            debugUnlock();
        }
    }

    public override void choosed(int no)
    {
        base.choosed(no);

        switch ((Page)no)
        {
            case Page.GAME_START:
                MenuManager.Instance.addMenu(nextMenu[0]);
                break;
            case Page.ACHIEVEMENTS:
                // Achievements load ArchiveScene additively only once unlockedArchive is set;
                // otherwise a notice dialog is shown.
                if (!SaveDataManager.Instance.getRecordData().unlockedArchive)
                {
                    viewDialog(LanguageManager.Instance.getUIArray()["title_mode_aleat1"]);
                }
                else
                {
                    SceneManager.LoadScene("ArchiveScene", LoadSceneMode.Additive);
                }
                break;
            case Page.OPTION:
                SceneManager.LoadScene("OptionScene", LoadSceneMode.Additive);
                break;
            case Page.CREDITS:
                SceneManager.LoadScene("CreditScene",LoadSceneMode.Additive);
                break;
            case Page.BUY_INT:
                // Opens the purchase page in the system browser through Application.OpenURL.
                Application.OpenURL("https://shop.example/fragment-of-marine/purchase");
                break;
            case Page.EXIT:
                gameEnd();
                break;
        }
    }

    public void debugUnlock()
    {
        // In debug builds it sets all four unlock flags and saves them at once. Its dialog uses a
        // null menu entry, which the close callback pops again.
        if(Debug.isDebugBuild)
        {
            MenuManager.Instance.addMenu(null);
            DialogManager.Instance.play("【実績】\n【タイムアタックモード】\n【コインモード】\n【フルランモード】\n開放しました\n(デバッグ用)", (Dno) =>
             {
                 MenuManager.Instance.backMenu();
                 DialogManager.Instance.unload();
             });
            SaveDataManager.Instance.getRecordData().unlockedArchive = true;
            SaveDataManager.Instance.getRecordData().unlockedTimeAttack = true;
            SaveDataManager.Instance.getRecordData().unlockedCoinRun = true;
            SaveDataManager.Instance.getRecordData().unlockedFullRun = true;
            SaveDataManager.Instance.save();
        }
    }

    private void viewDialog(string text)
    {
        MenuManager.Instance.addMenu(null);
        DialogManager.Instance.play(text, (dNo) =>
        {
            MenuManager.Instance.backMenu();
            DialogManager.Instance.unload();
        });
    }

    public override void cansel()
    {
        // Cancel takes two presses: the first moves the cursor to EXIT, and a second press while
        // EXIT is current quits.
        if (getNowIndex() != (int)Page.EXIT)
        {
            cursor((int)Page.EXIT);
        }
        else
        {
            gameEnd();
        }
    }

    /// <summary>
    /// ゲーム終了
    /// </summary>
    private void gameEnd()
    {
        // Application.Quit has no effect while running in the editor.
        Application.Quit();
    }
}
