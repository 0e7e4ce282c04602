/*
 * Starts a conversation when the player stands in this trigger. A forced conversation starts on
 * entry, once only, and is cancelled in Start if the current world is already cleared. Otherwise
 * an X-button prompt appears, and pressing X while in range, not talking and not paused starts the
 * talk. Each talk freezes the player, pauses the game and hands its pages to TalkingManager. When
 * the pages finish, playerRelease unfreezes the player, unpauses and shows the prompt again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

//話す処理
public class TalkingLauncher : MonoBehaviour
{

    [SerializeField]
    private string[] talkHandle;
    [SerializeField]
    private Image charaImage;
    private IEnumerator talkingCrou;

    private bool hitting = false;
    private bool talking = false;
    /// <summary>
    /// Index into talkHandle. It stops at the last entry, so with three handles the talks use 0, 1,
    /// 2, 2, 2.
    /// </summary>
    private int talkCount = 0;

    private List<RectTransform> panorama = new List<RectTransform>();

    public bool forcedConv { get; set; }

    private string xText = string.Empty;
    /// <summary>
    /// Id returned by XButtonManager.play, used to close that prompt later.
    /// </summary>
    private int xButtonID = -1;

    private LanguageManager.Category cate = LanguageManager.Category.Talking;

    void Start()
    {
        if(forcedConv && SaveDataManager.Instance.getGameData().getWorldData(InterfaceManager.Instance.nowWorld).worldCleared)
        {
            forcedConv = false;
        }
        if (charaImage != null)
        {
            charaImage.SetNativeSize();
        }
        xText = LanguageManager.Instance.getXkeyTextArray()["talk"];
    }

    void Update()
    {
        // The talking check stops a second talk from starting while one is already open.
        if(hitting && !talking && XButtonManager.Instance.pushCheck() && !PauseManager.Instance.getNowPause())
        {
            XButtonManager.Instance.close(xButtonID);
            startTalking(()=> { playerRelease();});
        }   
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            hitting = true;
            if (forcedConv)
            {
                forcedConv = false;
                startTalking(()=> { playerRelease(); });
            }
            else
            {
                xButtonID = XButtonManager.Instance.play(xText);
                if (charaImage != null)
                {
                    charaImage.color = Color.white;
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            hitting = false;
            if (charaImage != null)
            {
            }
            XButtonManager.Instance.close(xButtonID);
        }
    }

    public void startTalking(UnityAction in_call)
    {
        talking = true;
        // Splits the localized text into pages on "<br>" followed by a newline.
        // StringSplitOptions.None keeps empty pages.
        string[] talk = LanguageManager.Instance.getWithString(cate)[talkHandle[talkCount]].Split(new string[] { "<br>" + System.Environment.NewLine }, System.StringSplitOptions.None);

        if(talk != null)
        {
            // Player freezing and pausing happen only when a PlayerUpdate exists.
            if (PlayerUpdate.Instance != null)
            {
                PlayerUpdate.Instance.State = PlayerUpdate.STATE.STOP;
                PauseManager.Instance.changePause(true);
            }

            if (talkCount < talkHandle.Length - 1)
            {
                talkCount++;
            }
            TalkingManager.Instance.play(talk, Color.black, in_call);
        }
        else
        {
            talking = false;
        }
    }

    public void setHandle(string[] in_handle)
    {
        setHandle(LanguageManager.Category.Talking, in_handle);
    }

    /// <summary>
    /// Replaces the handle list and category but not talkCount, which keeps its old index.
    /// </summary>
    public void setHandle(LanguageManager.Category c,string[] in_handle)
    {
        cate = c;
        talkHandle = in_handle;
    }

    public void setXButtonText()
    {
    }

    private void playerRelease()
    {
        // The player is restored, unpaused and marked not talking before the prompt returns.
        PlayerUpdate.Instance.breek();
        PlayerUpdate.Instance.State = PlayerUpdate.STATE.NORMAL;
        PauseManager.Instance.changePause(false);
        talking = false;
        xButtonID = XButtonManager.Instance.play(xText);
    }
}
