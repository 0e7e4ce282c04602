/*
 * Switch floor that reacts when the player changes colour while riding the PolygonTable. Each
 * change advances every linked spin node to its next stop angle and flips a spawned decoration
 * between 0 and 180 degrees. The decoration prefab is instantiated once in Start, and spinHang
 * rotates its Image children as cnt eases.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// クルクル回転するギミック
/// 
/// </summary>
public class GimicSwitchSpin : MonoBehaviour {

    [SerializeField]
    private GimicSwitchSpinNode[] spinObjs;
    private PolygonTable table;

    private PlayerUpdate.UNIT_COLOR unitColor;
    private bool rode;

    Image[] hagle;
    float cnt;

    bool recter;
    private void Start() {
        table = transform.GetComponent<PolygonTable>();
        
        var gim = PrefabCacheManager.Instance.getGimic(PrefabCacheManager.Gimic.SwitchSpin);
        var obj = Instantiate(gim);
        obj.transform.SetParent(transform, false);
        obj.transform.localPosition = Vector2.zero;

        hagle = obj.transform.GetComponentsInChildren<Image>();
    }

    private void Update() {
        if (table.RideOn == true) {
            // The colour is sampled on the first riding frame, so changes made while off the floor
            // never count as a switch.
            if (rode == false) {
                unitColor = PlayerUpdate.Instance.unitColor;
                rode = true;
            }

            if(PlayerUpdate.Instance.unitColor != unitColor) {
                foreach(var i in spinObjs) {
                    i.nextIndex();
                }
                recter = !recter;
                unitColor = PlayerUpdate.Instance.unitColor;
            }
        } else {
            if(rode == true) {
                rode = false;
            }
        }
        // cnt moves 0.025 per frame toward 1 or 0 depending on recter, so a full turn takes 40
        // frames. A reversal mid-turn continues from the current angle.
        if(recter == true && cnt < 1) {
            cnt += 0.025f;
            if(cnt > 1) {
                cnt = 1;
            }
            spinHang(Mathf.Lerp(0, 180, cnt));
        } else if(recter == false && cnt > 0) {
            cnt -= 0.025f;
            if (cnt < 0) {
                cnt = 0;
            }
            spinHang(Mathf.Lerp(0, 180, cnt));
        }
    }

    Vector3 angle;
    private void spinHang(float v) {
        angle.z = v;
        // Needs at least four Images. The first turns by +v, the next two by -v, and the fourth by
        // -v minus 88 degrees.
        hagle[0].transform.eulerAngles = angle;
        angle.z *= -1;
        hagle[1].transform.eulerAngles = angle;
        hagle[2].transform.eulerAngles = angle;
        angle.z -= 88;
        hagle[3].transform.eulerAngles = angle;
    }
}
