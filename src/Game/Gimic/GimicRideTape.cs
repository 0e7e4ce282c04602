/*
 * A ride circle that thickens its drawn lines while the player rides it and can spin between two
 * stored angles. update eases inter between 0 and 1 by 0.03 per call and lerps IntervalMax from
 * its starting value toward VertexMax, rebuilding the lines each step. setRect stores the go and
 * back angles, and setAllow starts an eased spin toward one of them. forced makes both calls do
 * nothing.
 */
using UnityEngine;

public class GimicRideTape : GimicBase
{
    [SerializeField]
    private bool forced;

    private float goRect;
    private float backRect = 180;
    private float defaultInter;
    private float inter;
    private PolygonTable table;
    private float spinCnt;

    private float nowPos;
    private float reachPos;
    private Vector3 angle = Vector3.zero;
    // Start is called before the first frame update
    void Start()
    {
        table = transform.GetComponent<PolygonTable>();
        defaultInter = table.IntervalMax;

        if (!forced)
        {
            angle.z = goRect;
            transform.localEulerAngles = angle;
        }
    }


    public override void update()
    {
        base.update();
        if (table.RideOn && inter < 1)
        {
            // At the start of a ride inter jumps to 0.15 and the player is told it has landed. The
            // next step then makes it 0.18.
            if (inter <= 0.01f)
            {
                inter = 0.15f;
                PlayerUpdate.Instance.earthed();
            }
            inter += 0.03f;
            if (inter >= 1)
            {
                inter = 1;
            }
            table.IntervalMax = Mathf.Lerp(defaultInter, table.VertexMax, inter);
            table.makeLines();
        }
        else if (inter > 0 && !table.RideOn)
        {
            inter -= 0.03f;
            if (inter <= 0)
            {
                inter = 0;
            }
            table.IntervalMax = Mathf.Lerp(defaultInter, table.VertexMax, inter);
            table.makeLines();
        }

        //回転演出
        if (spinCnt > 0)
        {
            // spinCnt loses a tenth each call (1, 0.9, 0.81, and so on) and snaps to 0 below 0.01.
            // The lerp therefore moves from nowPos when spinCnt is 1 to reachPos when it is 0,
            // slowing as it arrives.
            spinCnt -= spinCnt / 10;
            if (spinCnt <= 0.01f)
            {
                spinCnt = 0;
            }
            angle.z = Mathf.Lerp(reachPos, nowPos, spinCnt);
            transform.localEulerAngles = angle;
        }
    }

    public void setAllow(GimicRideTapeSwitch.Allow in_nowAllow)
    {
        if (forced) return;

        if (in_nowAllow == GimicRideTapeSwitch.Allow.GO)
            reachPos = goRect;
        else
            reachPos = backRect;
        // The spin starts from the current angle, so a new switch in mid-spin continues smoothly.
        nowPos = angle.z;
        spinCnt = 1;
    }


    public void setRect(float s, float e)
    {
        if (forced) return;
        // Negative angles are moved into 0..360, so -30 is stored as 330.
        if (s < 0) s += 360;
        if (e < 0) e += 360;
        goRect = s;
        backRect = e;
    }



}
