/*
 * Grows or shrinks the drawn part of one or more platform outlines between nothing and their full
 * vertex count. The target is 1000 when the line is on and 0 when off. cnt eases toward it by a
 * tenth of the gap per update and snaps when within 5. Riding the first table turns the line on,
 * and the reset manager turns it off.
 */
using UnityEngine;

public class GimicRunLine : GimicBase {

    [SerializeField] PolygonTable[] table = null;
    private float[] defaultInter = null;

    private float cnt = 0;
    private float cntStatic = 0;

    [SerializeField] bool defaultFlag = true;

    private bool on = true;

    public bool lineEnable {
        set {
            on = value;
            cntStatic = on ? 1000 : 0;
        }
        get { return on; }
    }

    void Start() {
        defaultInter = new float[table.Length];
        for (int i = 0; i < table.Length; i++) {
            defaultInter[i] = table[i].IntervalMax;
        }
        on = defaultFlag;
        if (on == false) {
            cnt = 0;
        } else {
            cnt = 1000;
        }
        // Goes through the setter so the target matches the start state; cnt already equals it, so
        // nothing animates at start.
        lineEnable = on;

        GimicResetManager.Instance.add(delegate {
            lineEnable = false;
            return;
        });
    }

    public override void update() {
        base.update();

        if (table[0].RideOn && lineEnable == false) {
            lineEnable = true;
        }

        // Example: going from off to on starts with a gap of 1000, so cnt goes 100, 190, 271, and
        // IntervalMax is cnt/1000 of VertexMax.
        float v = cntStatic - cnt;
        
        // Within 5 of the target, the outlines are not rebuilt.
        if (Mathf.Abs(v) < 5) {
            return;
        }

        if (on) {
            cnt = cnt + v / 10;
        }else {
            cnt = cnt + v / 10;
        }

        if (Mathf.Abs(cntStatic - cnt) <= 5) {
            cnt = cntStatic;
        }

        foreach (PolygonTable t in table) {
            t.IntervalMin = 0;
            t.IntervalMax = cnt / 1000 * t.VertexMax;
            t.makeLines();
        }
    }

    public void change() {
        lineEnable = !lineEnable;
    }
}
