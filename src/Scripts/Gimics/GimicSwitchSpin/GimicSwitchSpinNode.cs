/*
 * Seat that rests on spinIndex[0]. On each nextIndex call it turns over 40 frames to the next stop
 * angle in the array, wrapping back to the first.
 */
using UnityEngine;

/// <summary>
/// GimicSwitchSpinの椅子
/// </summary>
public class GimicSwitchSpinNode : MonoBehaviour {

    /// <summary>
    /// 停止角
    /// </summary>
    [SerializeField]
    private float[] spinIndex;

    private int index;
    private float fromRect;
    private float toRect;

    float cnt;
    
    Vector3 angle;
    // Use this for initialization
    void Start () {
        angle.z = spinIndex[0];
        transform.localEulerAngles = angle;
    }
    // Update is called once per frame
    void Update () {
        if(cnt > 0) {
            cnt -= 0.025f;
            if(cnt < 0) {
                cnt = 0;
            }
            // cnt runs from 1 down to 0, so the angle goes from fromRect to toRect. Starting from
            // the current angle keeps a retrigger mid-turn smooth.
            angle.z = Mathf.Lerp(toRect, fromRect, cnt);
            transform.localEulerAngles = angle;
        }
    }

    public void nextIndex() {
        index++;
        if(index >= spinIndex.Length) {
            index = 0;
        }

        fromRect = angle.z;
        toRect = spinIndex[index];
        cnt = 1;
    }
}
