/*
 * Spins this object's z rotation by speed degrees per update call, and reverseAction flips the
 * direction. Unless notUsePause is set, the pause manager's callback disables the component while
 * paused.
 */
using UnityEngine;

/// <summary>
/// たたくと回転し始める
/// </summary>
public class GimicSpin : GimicBase {
    [SerializeField]
    private float speed;

    /// <summary>
    /// pause画面で止めない
    /// </summary>
    [SerializeField]
    private bool notUsePause;

    Vector3 angle = Vector3.zero;
    Vector3 defAngle;

    // Use this for initialization
    void Awake () {
		defAngle = transform.localEulerAngles;
        angle = defAngle;
	}

    private void Start () {
        //デリゲート登録
        if (notUsePause == false) {
            if (PauseManager.Instance != null) {
                PauseManager.Instance.add((bool i) => {
                    // Callbacks can outlive the object, so Unity's null check on a destroyed
                    // component returns here instead of touching it.
                    if (this == null) {
                        //リロードする個体はdestroyされている
                        return;
                    }
                    enabled = !i;
                });
            }
        }

        if (GimicResetManager.Instance != null) {
            GimicResetManager.Instance.add(() => { });
        }
    }

    static GimicResetManager.GimicDelegate gf;

    // Update is called once per frame
    public override void update() {
        base.update();

        angle.z += speed;        //机を回す
        // Keeps the angle wrapped into 0..360 for either spin direction, e.g. 359 + 5 becomes 4.
        if (angle.z >= 360) {
            angle.z -= 360;
        } else if(angle.z <= 0) {
            angle.z += 360;
        }
		transform.localEulerAngles = angle;
	}

    /// <summary>
    /// 回転を逆転させる
    /// </summary>
    public void reverseAction() {
        speed *= -1;
    }
}
