/*
 * Turns a polyline into a ride. When the player lands on startTable, Update hands the player to
 * this coaster at position zero and turns off the start table's collider, so the handoff runs
 * once. While riding, reaching IntervalMax ends the ride through inDeath. Subclasses shape the
 * line in coastValigate, which makeLines reaches, and can add per-frame motion in updateCoast. The
 * reset callback re-arms the start table and the handoff flag.
 */
using UnityEngine;
using Vectrosity;

public class CoasterBase : LineEarthBase
{

    [SerializeField]
    protected LineEarthBase startTable;


    // Use this for initialization
    void Awake()
    {
        _cType = CircleType.NOT_JUMP;
    }

    // Use this for initialization
    void Start()
    {
        // The ride ends at the last vertex index: with verTexMax 6, it ends when circlePos.x
        // reaches 5.
        IntervalMax = verTexMax - 1;

        GimicResetManager.Instance.add(delegate () {

            startTable.RideOn = false;
            rode = false;
            startTable.coll.enabled = true;
        });


    }

    bool rode;

    // Update is called once per frame
    void Update()
    {

        // 始点に乗ったら
        if (!rode && startTable.RideOn)
        {
            var b = startTable.RidingPlayer;
            // The player is moved onto this coaster and circlePos is zeroed, so the ride starts at
            // the first vertex.
            b.setRideObj(this);
            b.circlePos.Set(0, 0);
            startTable.coll.enabled = false;
            rode = true;
        }

        if (RideOn)
        {
            // ゴールについたら
            if (RidingPlayer.circlePos.x >= IntervalMax)
            {
                RidingPlayer.inDeath();
                RideOn = false;
            }
        }

        updateCoast();
    }

    public virtual void updateCoast()
    {
    }


    public override Vector2 getCircum(float i, float height)
    {
        // Past the second-to-last point there is no next vertex to blend toward, so zero is
        // returned.
        if (i > vectorLine.points2.Count-2)
        {
            return Vector2.zero;
        }

        // The fraction of i picks the spot between two vertices: i = 2.25 gives a point a quarter
        // of the way from vertex 2 to vertex 3.
        return Vector2.Lerp(vectorLine.points2[(int)i], vectorLine.points2[(int)i + 1], i - (int)i);
    }

    public override void makeLines()
    {
        coastValigate();
    }

    public virtual void coastValigate()
    {

    }


}
