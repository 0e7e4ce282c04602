/*
 * Rotates this object by spinSpeed degrees each frame it is enabled, in a direction picked by the
 * player's color slot. If the player is in the slot chosen by reverce (COLOR_A, or COLOR_B when
 * set), the arrow shows COLOR_A's color and turns positively. Otherwise the arrow is mirrored,
 * shows COLOR_B's color and turns the other way. Pausing disables the component.
 */
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

public class GimicSpinSwitch : MonoBehaviour
{
    [SerializeField] private float spinSpeed = 0;
    [SerializeField] private bool reverce = false;

    private Image arrowImage = null;
    private Vector3 angle = new Vector3();
    PlayerUpdate.UNIT_COLOR unitUp = PlayerUpdate.UNIT_COLOR.COLOR_A;

    void Awake()
    {
        var bufObj = PrefabCacheManager.Instance.getGimic(PrefabCacheManager.Gimic.Reverse2);
        var obj = Instantiate(bufObj);
        obj.transform.SetParent(transform, false);
        arrowImage = obj.transform.GetComponent<Image>();

        if (reverce)
        {
            unitUp = PlayerUpdate.UNIT_COLOR.COLOR_B; 
        }
    }

    void Start()
    {
        PauseManager.Instance.add(delegate (bool inPause) {
            enabled = !inPause;
        });
    }

    void Update() {
		if (PlayerUpdate.Instance.unitColor == unitUp)
		{
			arrowImage.color = PlayerBody.getUnitColor(PlayerUpdate.UNIT_COLOR.COLOR_A);
			arrowImage.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
			angle.z = spinSpeed;

		}
		else {
			arrowImage.color = PlayerBody.getUnitColor(PlayerUpdate.UNIT_COLOR.COLOR_B);
			arrowImage.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
			angle.z = -spinSpeed;
		}

		transform.Rotate(angle);
	}
}
