/*
 * Mirrors the touch controls on a phone tutorial page. Each side plate shows while its panel is
 * pushed, and the move button follows the speed bar. Guide labels light at the bar's ±25
 * thresholds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class TutorialAnimePhone1 : MonoBehaviour
{

	[SerializeField] Image plateLeft = null;

	[SerializeField] Image plateRight = null;

	/// <summary>バーを動かすみたいなやつ</summary>
	[SerializeField] Image moveButton = null;

    [SerializeField] Text [] guideText = null;

	void Update()
	{
        if(ControllerTouchManager.Instance == null) return;
        updateMove();
        if(ControllerTouchManager.Instance.jumpPanel.getState() == TouchPanel.Type.PUSH) {
            plateRight.enabled = true;
        }else if(plateRight.enabled && ControllerTouchManager.Instance.jumpPanel.getState() == TouchPanel.Type.RELEASE) {
            plateRight.enabled = false;
        }
	}
	void updateMove ()
	{
        if(ControllerTouchManager.Instance.movePanel.getState() == TouchPanel.Type.PUSH) {
            plateLeft.enabled = true;
        }else if(plateLeft.enabled && ControllerTouchManager.Instance.movePanel.getState() == TouchPanel.Type.RELEASE) {
            plateLeft.enabled = false;
        }
		float value = ControllerTouchManager.Instance.speedBar.getValue ();
		// The bar value is used directly as the button's local y offset.
		moveButton.transform.localPosition = new Vector3 (0, value, 0);

        // guideText needs three entries. Entries 0 and 1 light at 25 or more, and entry 2 at -25
        // or less; a value of 10 lights none.
        guideText[0].color = value >= 25 ? Color.yellow : Color.white;
        guideText[1].color = guideText[0].color;
        guideText[2].color = value <= -25 ? Color.yellow : Color.white;
	}
}
