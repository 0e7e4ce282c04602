/*
 * Runs the ranking world-select menu. init registers it with MenuManager, hides the full-run entry
 * until it is unlocked, and keeps input and the cursor off until the open animation ends. Choosing
 * a world pushes the ranking viewer, or the phone viewer when no viewer is assigned, and sets its
 * world. Return plays the close animation, then leaves the menu and unloads the ranking scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Vectrosity;
using UnityEngine.Events;

public class MenuRankingTop : MenuManagerBase
{
    [SerializeField]
    MenuRankingViewer nextMenu;
    [SerializeField]
    MenuRankingViewPhone nextMenuPhone;
    [SerializeField]
    Animator anime;

    [SerializeField]
    Scrollbar scrollBar;

    [SerializeField]
    GameObject returnButton;

    public override void init()
    {
        base.init();
        MenuManager.Instance.addMenu(this);

        if (!SaveDataManager.Instance.getRecordData().unlockedFullRun)
        {
            // Menus values index the menus array, so the enum order must match the inspector
            // order.
            menus[(int)Menus.Full_Run].gameObject.SetActive(false);
        }

        if (cursorObj != null) cursorObj.gameObject.SetActive(false);
        StartCoroutine(openAnime("open", () => {
            running = true;
            if(cursorObj != null)
            {
                cursorObj.gameObject.SetActive(true);
                cursorObj.setForcus(menus[0].GetComponent<RectTransform>(), false);
            }
            if (returnButton != null) returnButton.SetActive(true);
        }));
    }

    /// <summary>
    /// Waits one frame, locks input and plays the named state, then waits a second frame so the
    /// Animator reports the new state. It then polls until the state's normalized time reaches 1,
    /// holding the scroll bar at the top throughout.
    /// </summary>
    IEnumerator openAnime(string anime_name ,UnityAction call)
    {
        yield return null;
        running = false;
        anime.Play(anime_name);
        yield return null;
        while (anime.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
        {
            if (scrollBar != null)
            {
                scrollBar.value = 1f;
            }
            yield return null;
        }
        if (call != null) call();
    }

    public override void choosed(int no)
    {
        base.choosed(no);

        switch ((Menus)no)
        {
            case Menus.Blue:
                openRanking(WorldObject.World.Blue);
                break;
            case Menus.Purple:
                openRanking(WorldObject.World.Purple);
                break;
            case Menus.Red:
                openRanking(WorldObject.World.Red);
                break;
            case Menus.Yellow:
                openRanking(WorldObject.World.Yellow);
                break;
            case Menus.Green:
                openRanking(WorldObject.World.Green);
                break;
            case Menus.Sky:
                openRanking(WorldObject.World.Sky);
                break;
            case Menus.Black:
                openRanking(WorldObject.World.Black);
                break;
            case Menus.Full_Run:
                // The full-run entry maps to the RoadToEnd board.
                openRanking(WorldObject.World.RoadToEnd);
                break;
            case Menus.Return:
                running = false;
                cansel();
                break;
        }
    }

    void openRanking(WorldObject.World w)
    {
        if (nextMenu != null)
        {
            MenuManager.Instance.addMenu(nextMenu);
            nextMenu.setMode(w);
        }
        else
        {
            MenuManager.Instance.addMenu(nextMenuPhone);
            nextMenuPhone.setMode(w);
        }
    }

    void dialogCansel()
    {
        MenuManager.Instance.backMenu();
        DialogManager.Instance.unload();
    }

    public override void cansel()
    {
        // base.cansel runs only after the close animation ends, and the scene is unloaded after
        // it.
        StartCoroutine(openAnime("close", () =>
        {
            base.cansel();
            SceneManager.UnloadScene("RankingScene");
        }));
    }

    enum Menus
    {
        Blue,
        Purple,
        Red,
        Yellow,
        Green,
        Sky,
        Black,
        Full_Run,
        Return
    }
}
