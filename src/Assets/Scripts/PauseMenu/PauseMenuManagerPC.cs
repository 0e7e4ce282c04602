/*
 * Pause menu for PC, built on MenuManagerBase. init registers the menu, hides items that do not
 * fit the game mode or build, and opens the menu with reduced volume. Choosing an item resumes
 * play, opens the status or debug scene additively, or opens a yes/no dialog. Before each dialog,
 * addMenu(null) is pushed, and each answer branch calls backMenu and unloads the dialog. Answer 0
 * is taken as yes. Closing the menu restores volume, unpauses and unloads MainPauseScene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class PauseMenuManagerPC : MenuManagerBase
{
    [SerializeField]
    private GameObject mainObj;
    [SerializeField]
    private CanvasGroup canvasGroup;

    /// <summary>
    /// The enum values are used as indexes into menus, so the item order in the inspector must
    /// match this order.
    /// </summary>
    private enum Menus { RESTART , STATUS , RETURN_HOME , REPLAY_SPEEDRUN , RETURN_TITLE , DEBUG_MENU}
    public static PauseMenuManagerPC Instance { get; set; }

    public override void init()
    {
        base.init();

        MenuManager.Instance.addMenu(this);
        Instance = this;
        running = false;
        if (cursorObj != null)
        {
            cursorObj.transform.SetParent(mainObj.transform);
            cursorObj.transform.SetSiblingIndex(0);
        }
        // Outside Normal mode, status, home and debug are hidden. In Normal mode, only the
        // speedrun replay item is hidden.
        if(InterfaceManager.Instance.gameMode != InterfaceManager.GameMode.Normal)
        {
            menus[(int)Menus.STATUS].gameObject.SetActive(false);
            menus[(int)Menus.RETURN_HOME].gameObject.SetActive(false);
            menus[(int)Menus.DEBUG_MENU].gameObject.SetActive(false);
        }
        else
        {
            menus[(int)Menus.REPLAY_SPEEDRUN].gameObject.SetActive(false);
        }

        // Release builds also hide the debug item, whatever the mode.
        if (!Debug.isDebugBuild)
        {
            menus[(int)Menus.DEBUG_MENU].gameObject.SetActive(false);
        }

        on();
    }

    public void on()
    {
        running = true;
        mainObj.SetActive(true);
        // Calls setVolume with 0.5; cansel and RETURN_HOME set the volume again when the menu is
        // left.
        SoundManager.Instance.setVolume(0.5f, 1f);
    }

    public override void choosed(int no)
    {
        base.choosed(no);
        switch ((Menus)no)
        {
            case Menus.RESTART:
                // RESTART resumes play through cansel.
                cansel();
                break;
            case Menus.STATUS:
                SceneManager.LoadScene("StatusScene", LoadSceneMode.Additive);
                break;
            case Menus.RETURN_HOME:
                MenuManager.Instance.addMenu(null);
                DialogManager.Instance.play(LanguageManager.Instance.getPauseMenuArray()["to_warp"],false,(s) => {
                    if (s == 0)
                    {
                        SoundManager.Instance.setVolume(0, 1f);
                        // After the 0.5-second fade to black, the game warps to the Center world.
                        // It calls base.cansel rather than this class's cansel, so the volume and
                        // pause state are not reset in this path.
                        ScreenFadeManager.Instance.startFade(Color.black, 0.5f, () => {
                            MenuManager.Instance.backMenu();
                            DialogManager.Instance.unload();
                            MainScStart.Instance.changeWorld(WorldObject.World.Center, 0, null);
                            base.cansel();
                            SceneManager.UnloadScene("MainPauseScene");
                        });
                    }
                    else
                    {
                        MenuManager.Instance.backMenu();
                        DialogManager.Instance.unload();
                    }
                });
                break;
            case Menus.REPLAY_SPEEDRUN:
                MenuManager.Instance.addMenu(null);
                DialogManager.Instance.play(LanguageManager.Instance.getPauseMenuArray()["to_replay"],false,(s) => {
                    if (s == 0)
                    {
                        ScreenFadeManager.Instance.startFade(Color.black, 0.5f, () =>
                        {
                            MenuManager.Instance.backMenu();
                            DialogManager.Instance.unload();
                            // FullRun restarts the speedrun from the Blue world; other modes
                            // restart the current world.
                            if (InterfaceManager.Instance.gameMode == InterfaceManager.GameMode.FullRun)
                            {
                                MainScStart.Instance.reloadSpeedRun(WorldObject.World.Blue);
                            }
                            else
                            {
                                MainScStart.Instance.reloadSpeedRun(InterfaceManager.Instance.nowWorld);
                            }
                            cansel();
                        });
                    }
                    else
                    {
                        MenuManager.Instance.backMenu();
                        DialogManager.Instance.unload();
                    }
                });
                break;
            case Menus.RETURN_TITLE:
                returnTitle();
                break;
            case Menus.DEBUG_MENU:
                SceneManager.LoadScene("DebugScene", LoadSceneMode.Additive);
                break;
        }
    }

    public override void nowDraw()
    {
        // The home item is shown only in Normal mode, after the Blue world is cleared, and when
        // the player is not already in Center. This is re-evaluated on every draw before base
        // drawing.
        menus[(int)Menus.RETURN_HOME].gameObject.SetActive(InterfaceManager.Instance.gameMode == InterfaceManager.GameMode.Normal && SaveDataManager.Instance.getWorld(WorldObject.World.Blue).worldCleared && InterfaceManager.Instance.nowWorld != WorldObject.World.Center);
        base.nowDraw();
    }

    public override void cansel()
    {
        // Marks the menu as not running, restores volume, lifts the pause, then lets the base
        // close the menu before the scene is unloaded.
        running = false;
        SoundManager.Instance.setVolume(1f,1f);
        PauseManager.Instance.changePause(false);
        base.cansel();
        SceneManager.UnloadScene("MainPauseScene");
    }

    private IEnumerator goTitle()
    {
        running = false;
        mainObj.SetActive(false);
        SoundManager.Instance.stop(1);
        float f = 1f;
        while (f > 0)
        {
            // Alpha drops 0.02 a frame, so fading from 1 to 0 takes 50 frames before returning to
            // the title.
            f -= 0.02f;
            if(f < 0)
            {
                f = 0;
            }
            MainScStart.Instance.MapCanvas.alpha = f;
            canvasGroup.alpha = f;
            yield return null;
        }
        MainScStart.Instance.backTitle();
        SceneManager.UnloadScene("MainPauseScene");
    }

    private void returnTitle()
    {
        MenuManager.Instance.addMenu(null);
        DialogManager.Instance.play(LanguageManager.Instance.getPauseMenuArray()["to_title"], false, (s) => {
            if (s == 0)
            {
                MenuManager.Instance.backMenu();
                DialogManager.Instance.unload();
                // Starts the title fade only after the dialog is closed and unloaded.
                StartCoroutine(goTitle());
            }
            else
            {
                MenuManager.Instance.backMenu();
                DialogManager.Instance.unload();
            }
        });
    }
}
