/*
 * Moves platforms through a list of positions: each time the player rides the current platform,
 * the next one in the ring moves to the next position. ini puts each platform at its own starting
 * pose, and the reset manager reruns it.
 */
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

public class GimicToggles : GimicBase {

    [SerializeField] PolygonTable[] tables = null;
    [SerializeField] Vector2[] poses = null;

    int cnt = 0;
    int posCnt = 0;

    void Start() {
        GimicResetManager.Instance.add(delegate {
            ini();
        });

        ini();
    }

    public override  void update() {
        base.update();
        // Stops stepping once every entry of poses has been used.
        if (tables[cnt].RideOn) {
            if (posCnt > poses.Length - 1) {
                return;
            }

            cnt++; 
            if (cnt >= tables.Length) {
                cnt = 0;
            }
            changeStep(posCnt+1);
        }
    }

    void ini() {
        // Example: cnt starts at the last table, so the first ride moves table 0 to
        // poses[tables.Length].
        cnt = tables.Length - 1;
        posCnt = tables.Length;
        for (int i = 0; i < tables.Length; i++) {
            if (i >= tables.Length) {
                break;
            }
            tables[i].transform.localPosition = poses[i];
        }
    }

    void changeStep(int index) {
        tables[cnt].transform.localPosition = poses[posCnt];
        posCnt = index;
    }
}
