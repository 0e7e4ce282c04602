/*
 * Turns touches on three panels into player input: the move panel works as a vertical slider that
 * sets the player's speed and is drawn by the speed bar, and the color and jump panels go straight
 * to the player controller. Start reads PlayerUpdate.Instance.playerController, which PlayerUpdate
 * only assigns in its own Start, so the player must start first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerTouchManager : MonoBehaviour {
    public TouchPanel movePanel;
    public TouchPanel changeColorPanel;
    public TouchPanel jumpPanel;
    public SpeedBarUI speedBar;

    /// <summary>
    /// Slider anchor in touch coordinates. PUSH sets it, its y is dragged along once the finger
    /// passes BAR_HEIGHT, and its x follows the finger.
    /// </summary>
    Vector2 contPanel = Vector2.zero;

    /// <summary>
    /// Half-travel of the slider in touch units. Offsets are clamped to plus or minus this value.
    /// </summary>
    float BAR_HEIGHT = 25;

    public static ControllerTouchManager Instance
    {
        get; set;
    }

    void Awake()
    {
        Instance = this;
    }

    void Start ()
    {
        movePanel.EventCall.AddListener(moveUpdate);
        changeColorPanel.EventCall.AddListener(PlayerUpdate.Instance.playerController.changeColorUpdate);
        jumpPanel.EventCall.AddListener(PlayerUpdate.Instance.playerController.jumpUpdate);

    }

    /// <summary>
    /// Example: PUSH at y=100, then HOLD at y=140 gives per=40, clamped to 25. The anchor y moves
    /// to 115, so sliding back down takes effect at once, and the speed is set to 25/25 = 1.
    /// </summary>
    void moveUpdate(TouchPanel.Type type, Vector2 pos)
    {
        if(type == TouchPanel.Type.PUSH)
        {
            contPanel = pos;
            speedBar.setValue(pos, 0);
        }
        else if(type == TouchPanel.Type.HOLD)
        {
            float per = 0;
            per = pos.y - contPanel.y;

            if(per >= BAR_HEIGHT)
            {
                per = BAR_HEIGHT;
            }
            else if (per <= -BAR_HEIGHT)
            {
                per = -BAR_HEIGHT;
            }

            if(per > 0)
            {
                if (Mathf.Abs(per) >= BAR_HEIGHT)
                {
                    contPanel.y = pos.y - BAR_HEIGHT;
                }
            }
            else if(per < 0)
            {
                if (Mathf.Abs(per) >= BAR_HEIGHT)
                {
                    contPanel.y = pos.y + BAR_HEIGHT;
                }
            }
            contPanel.x = pos.x;

            speedBar.setValue(contPanel, per);
            
            
            PlayerUpdate.Instance.playerController.playerSpeedSet(per / BAR_HEIGHT);
        }
        else if (type == TouchPanel.Type.RELEASE)
        {
            // Speed is zeroed before the bar is hidden.
            PlayerUpdate.Instance.playerController.playerSpeedSet(0);
            speedBar.touchRelease();

        }
        else
        {

        }
    }
    
    

    public void pause(bool a)
    {
    }
    
}
