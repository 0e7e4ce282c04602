/*
 * Gives live feedback on the touch-control page. A plate and label light up while the
 * colour-change panel is pushed. The slide label lights when the speed bar reads at least 25, and
 * the title lights only when both hold.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class TutorialAnimeJump : MonoBehaviour
{

	[SerializeField] Text rightPush = null;

	[SerializeField] Text slideText = null;

	[SerializeField] Text titleText = null;

    [SerializeField] Image rightUpPlate = null;

    void Start()
    {
    }

    bool dush1 = false;
    bool dush2 = false;

    void Update()
    {
        // Does nothing until a touch controller manager exists.
        if(ControllerTouchManager.Instance == null) return;
        if(ControllerTouchManager.Instance.changeColorPanel.getState() == TouchPanel.Type.PUSH) {
            rightUpPlate.enabled = true;
            dush1 = true;
            rightPush.color = Color.yellow;
        }else if(rightUpPlate.enabled && ControllerTouchManager.Instance.changeColorPanel.getState() == TouchPanel.Type.RELEASE) {
            rightUpPlate.enabled = false;
            dush1 = false;
            rightPush.color = Color.white;
        }
        float value = ControllerTouchManager.Instance.speedBar.getValue ();
        dush2 = value >= 25;
        slideText.color = dush2? Color.yellow:Color.white;
        if(dush1 && dush2) {
            titleText.color = Color.yellow;
        }else {
            titleText.color = Color.white;
        }
        
    }
}
