/*
 * Turns input into player actions. init installs either an empty per-frame hook on mobile or a key
 * poller elsewhere, and move runs that hook each frame together with a deferred jump cut. A jump
 * released before four held frames is not cut at once: the release is remembered and the cut
 * happens when the counter reaches four. Touch panels call jumpUpdate and changeColorUpdate
 * directly. Color change is gated by game progress in journey mode and is enabled in other modes
 * and in debug builds.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public delegate void callBack();
    /// <summary>
    /// Per-frame input hook chosen in init. move calls it without a null check, so init must run
    /// first.
    /// </summary>
    public callBack callIns;

    [SerializeField]
    PlayerBody playerBody;
    PlayerUpdate player;

    public bool colorChangeActive { get; set; }

    Vector2 contPanel = Vector2.zero;

    /// <summary>
    /// Set when a jump is released too early to cut. move keeps counting waitCanselTime and applies
    /// the cut once it reaches 4.
    /// </summary>
    bool canselRecive;
    int waitCanselTime;

    public void init()
    {
        if (InterfaceManager.Instance.gameMode == InterfaceManager.GameMode.JOURNEY)
        {
            colorChangeActive = SaveDataManager.Instance.getGameData().gameProgress >= SaveDataManager.GameProgress.FIRST_FRIEND;
        }
        else
        {
            colorChangeActive = true;
        }
        

        if(Debug.isDebugBuild)
        {
            colorChangeActive = true;
        }

        

        player = PlayerUpdate.Instance;
        iniSmartPhone();
        // iniWeb replaces the empty hook, so key polling runs only off mobile.
        if (!Application.isMobilePlatform) iniWeb();
    }

    /// <summary>
    /// Example: a jump released after one held frame leaves waitCanselTime at 1. The next moves
    /// count it to 2, 3 and then 4, and the cut fires on that third move.
    /// </summary>
    public void move()
    {
        if(canselRecive)
        {
            waitCanselTime++;
            if(waitCanselTime >= 4)
            {
                playerJumpCancel();
                waitCanselTime = 0;
                canselRecive = false;
            }


        }
        callIns();

        playerBody.up();


    }
    
    void updateWeb()
    {
        if(KeyConfig.GetButtonDown("A"))
        {
            waitCanselTime = 0;

            playerJump();
        }
        else if (KeyConfig.GetButton("A"))
        {
            playerJumping();
        }
        else if (KeyConfig.GetButtonUp("A"))
        {
            playerJumpCancel();
        }

        if (KeyConfig.GetButtonDown("L"))
        {
            player.bodyColorChangeAB();
        }
        
        if (KeyConfig.GetButtonDown("B"))
        {
            player.bButton = true;
        }
        else if (KeyConfig.GetButtonUp("B"))
        {
            player.bButton = false;
        }
        else if(player.bButton)
        {
            // Clears bButton whenever B is no longer held, even without a button-up frame.
            if (!KeyConfig.GetButton("B"))
            {
                player.bButton = false;
            }
        }

        // Sets speedMax every frame, so off mobile it replaces whatever the touch slider set.
        playerSpeedSet(KeyConfig.GetAxis("Vertical"));
    }

    void iniWeb()
    {
        callIns = () =>
        {
            updateWeb();

        };
    }

    void iniSmartPhone()
    {
        callIns = () =>
        {

        };
    }

    public void jumpUpdate(TouchPanel.Type type, Vector2 pos)
    {
        // Only PUSH and HOLD are gated on NORMAL. RELEASE is handled in any state.
        if (PlayerUpdate.Instance.State == PlayerUpdate.STATE.NORMAL)
        {
            if (type == TouchPanel.Type.PUSH)
            {
                playerJump();

            }
            else if (type == TouchPanel.Type.HOLD)
            {
                playerJumping();
            }
        }

        if (type == TouchPanel.Type.RELEASE)
        {
            playerJumpCancel();
        }
        
    }

    public void changeColorUpdate(TouchPanel.Type type, Vector2 pos)
    {
        if(player.State == PlayerUpdate.STATE.NORMAL)
        {
            if (type == TouchPanel.Type.PUSH)
            {
                player.bButton = true;
                player.bodyColorChangeAB();
            }
        }

        if(type == TouchPanel.Type.RELEASE)
        {
            player.bButton = false;
        }
    }

    void playerJump()
    {
        // A new jump clears any pending deferred cut.
        waitCanselTime = 0;
        canselRecive = false;

        // 16.7 is the first jump's upward speed. PlayerUpdate.jump lowers it by 0.8 for each jump
        // already made.
        player.jump(16.7f);
    }

    void playerJumping()
    {
        waitCanselTime++;
    }

    void playerJumpCancel()
    {
        if(waitCanselTime >= 4)
        {
            player.JumpCancel();
        }
        else
        {
            canselRecive = true;
        }
        
    }

    

    public void playerSpeedSet (float inter)
    {
        player.speedSet(inter);
    }
}
