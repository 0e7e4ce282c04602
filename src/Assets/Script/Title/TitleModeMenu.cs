/*
 * Chooses between story mode and three extra modes, and each extra mode must be unlocked in the
 * record data. nowDraw relabels locked entries as ?????. choosed opens the matching submenu from
 * nextMenu or, for a locked mode, shows a notice dialog.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// ストーリーモードか他のモードを選ぶ画面の設定
/// </summary>
public class TitleModeMenu : MenuManagerBase
{
    /// <summary>
    /// カーソルに反応して切り替わる
    /// </summary>
    private enum Page
    {
        STORY_MODE,
        SPEED_RUN,
        COIN_RUN,
        FULL_RUN,
    }

    /// <summary>
    /// Indexed in Page order: 0 story, 1 speed run, 2 coin run, 3 full run.
    /// </summary>
    [SerializeField]
    private MenuManagerBase[] nextMenu;

    public override void nowDraw()
    {
        base.nowDraw();

        // Labels are rebuilt every time the menu is drawn, so a mode that gets unlocked shows its
        // real name the next time this menu appears.
        menus[(int)Page.SPEED_RUN].setText(SaveDataManager.Instance.getRecordData().unlockedTimeAttack ? LanguageManager.Instance.getUIArray()["title_story_3"] : "?????");
        menus[(int)Page.COIN_RUN].setText(SaveDataManager.Instance.getRecordData().unlockedCoinRun ? LanguageManager.Instance.getUIArray()["title_story_4"] : "?????");
        menus[(int)Page.FULL_RUN].setText(SaveDataManager.Instance.getRecordData().unlockedFullRun ? LanguageManager.Instance.getUIArray()["title_story_5"] : "?????");
    }

    /// <summary>
    /// 選択時に呼ばれるコールバック関数
    /// </summary>
    /// <param name="no"></param>
    public override void choosed(int no)
    {
        base.choosed(no);

        switch ((Page)no)
        {
            case Page.STORY_MODE:
                {
                    MenuManager.Instance.addMenu(nextMenu[0]);
                }
                break;
            case Page.SPEED_RUN:
                {
                    // A locked mode opens the notice dialog instead of its submenu, and each mode
                    // uses its own text key.
                    if(!SaveDataManager.Instance.getRecordData().unlockedTimeAttack)
                    {
                        dialogAleat(LanguageManager.Instance.getUIArray()["title_mode_aleat2"]);
                    }
                    else
                    {
                        MenuManager.Instance.addMenu(nextMenu[1]);
                    }
                }
                break;
            case Page.COIN_RUN:
                {
                    if (!SaveDataManager.Instance.getRecordData().unlockedCoinRun)
                    {
                        dialogAleat(LanguageManager.Instance.getUIArray()["title_mode_aleat1"]);
                    }
                    else
                    {
                        MenuManager.Instance.addMenu(nextMenu[2]);
                    }
                }
                break;
            case Page.FULL_RUN:
                {
                    if(!SaveDataManager.Instance.getRecordData().unlockedFullRun)
                    {
                        dialogAleat(LanguageManager.Instance.getUIArray()["title_mode_aleat3"]);
                    }
                    else
                    {
                        MenuManager.Instance.addMenu(nextMenu[3]);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 解放されていないときに出す
    /// </summary>
    private void dialogAleat(string s)
    {
        // A null entry is pushed onto the menu stack while the dialog is shown. The dialog's close
        // callback pops it with backMenu and then unloads the dialog.
        MenuManager.Instance.addMenu(null);
        DialogManager.Instance.play(s, (no) =>
        {
            MenuManager.Instance.backMenu();
            DialogManager.Instance.unload();
        });
    }
}
