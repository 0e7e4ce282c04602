/*
 * Menu for the status screen. init fills the crew panel, registers this menu with MenuManager and
 * places phoneCursor on the first item. Choosing an item moves the cursor onto it and shows the
 * matching panel from viewMenu, which is indexed in parallel with menus. Cancelling unloads
 * StatusScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameStatusMenu : MenuManagerBase
{
    [SerializeField]
    private GameObject[] viewMenu;
    [SerializeField]
    private GameCrewSaving crewMenu;
    [SerializeField]
    private Image phoneCursor;

    enum Menus { REMAIN_FRIENDS , STATUS , GO_TO_TITLE}
    /// <summary>
    /// Index of the panel shown now. It starts at 0, so viewMenu[0] should be the panel visible at
    /// first.
    /// </summary>
    private int backCursor = 0;

    public override void init()
    {
        base.init();
        crewMenu.play();
        MenuManager.Instance.addMenu(this);
        if(phoneCursor != null)
        {
            phoneCursor.transform.SetParent(menus[0].transform);
            phoneCursor.transform.localPosition = Vector2.zero;
            phoneCursor.color = menus[0].GetComponent<Image>().color;
        }
	}

    public override void up()
    {
        base.up();
    }

    public override void choosed(int no) {
        base.choosed(no);
        switch ((Menus)no)
        {
            case Menus.REMAIN_FRIENDS:
                break;
            case Menus.STATUS:
                break;
            case Menus.GO_TO_TITLE:
                break;
        } 
        if(phoneCursor != null)
        {
            phoneCursor.transform.SetParent(menus[no].transform);
            phoneCursor.transform.localPosition = Vector2.zero;
            // Making the cursor the first sibling draws it behind the item's other children.
            phoneCursor.transform.SetSiblingIndex(0);
            phoneCursor.color = menus[no].GetComponent<Image>().color;
        }
        // Re-choosing the same item skips the swap, so the shown panel is not switched off and on
        // again.
        if(no != backCursor)
        {
            viewMenu[backCursor].SetActive(false);
            viewMenu[no].SetActive(true);
            backCursor = no;
        }
    }

    public override void cansel()
    {
        base.cansel();
        SceneManager.UnloadScene("StatusScene");
    }
}
