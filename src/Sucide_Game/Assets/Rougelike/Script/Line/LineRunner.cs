/*
 * Moves an object along a LineEarthBase polygon using circlePos, where x is a fractional vertex
 * position and y a height or radius. setRideObj parents the runner to the ground, derives x from
 * its current angle and snaps it onto the edge. moveCircleX turns a signed distance into a new x
 * by walking edge by edge through minusLine, measuring each edge's length again at the current
 * height. getLinePos gives the position on the edge when grounded, or on a circle at the same
 * angle while jumping.
 */
using UnityEngine;

public class LineRunner : MonoBehaviour
{
    [HideInInspector]
    public Vector2 circlePos = Vector2.zero;
    protected LineEarthBase rideObj;
    private float rideLineInter;

    public LineEarthBase getRideObj()
    {
        return rideObj;
    }

    public float walkSpeed
    {
        get;
        set;
    }

    /// <summary>
    /// rest becomes the distance already covered on the current edge; moving backward measures it
    /// from the far end instead. At x = 1.25 on an edge 80 long, moving +30 starts from 20 and
    /// lands at x = 1.625.
    /// </summary>
    public void moveCircleX(float inter)
    {
        float rest = circlePos.x - (int)circlePos.x;
        rideLineInter = rideObj.getLineInter((int)circlePos.x, (int)circlePos.x + 1, circlePos.y);

        if (inter > 0)
        {
            minusLine((int)circlePos.x, inter, rest * rideLineInter, true);
        }
        else if (inter < 0)
        {
            rest = 1.0f - rest;
            minusLine((int)circlePos.x, -inter, rest * rideLineInter, false);
        }
    }

    public virtual void setRideObj(LineEarthBase t)
    {
        if (t == null)
        {
            return;
        }

        // Parenting must come first because centerPosUpdate reads the local position relative to
        // the new ground.
        transform.SetParent(t.transform);
        rideObj           = t;
        centerPosUpdate();
        circlePos.y       = 0;
        walkSpeed         = t.WalkSpeed;
        
        transform.localPosition = rideObj.getLineRect(circlePos.x);

        rideLineInter     = rideObj.getLineInter((int)circlePos.x, (int)circlePos.x + 1, circlePos.y);
    
        earthed();
    }

    /// <summary>
    /// With 3 vertices, a runner at 90° gets x = 90 / 120 = 0.75, and y becomes its distance from
    /// the centre.
    /// </summary>
    public void centerPosUpdate()
    {
        float rect = Mathf.Atan2(transform.localPosition.y, transform.localPosition.x) * Mathf.Rad2Deg;

        if (rect < 0)
        {
            rect += 360.0f;
        }

        circlePos.x = rect / (360.0f / rideObj.VertexMax);
        circlePos.y = Vector2.Distance(Vector2.zero, transform.localPosition);
    }

    /// <summary>
    /// In the air the runner sits on a circle of radius circlePos.y at the same angle, so height
    /// there is a radius from the centre, not an offset above the edge.
    /// </summary>
    public Vector2 getLinePos(bool jummping)
    { 
        if (!jummping)
        {
            return rideObj.getLineRect(circlePos.x);
        }
        else
        {
            return new Vector2(Mathf.Cos(circlePos.x * rideObj.AngleOneSide * Mathf.Deg2Rad) * circlePos.y, Mathf.Sin(circlePos.x * rideObj.AngleOneSide * Mathf.Deg2Rad) * circlePos.y);
        }
    }

    protected void baseJump()
    {
        circlePos.y = Vector2.Distance(Vector2.zero, transform.localPosition);
    }

    /// <summary>
    /// If the move ends inside this edge, x is set from the fraction covered. Otherwise the
    /// leftover distance carries into the next edge, wrapping past VertexMax to 0 or below 0 to
    /// VertexMax − 1, and the method recurses from that edge's start. With three edges 80 long, x =
    /// 2.5 moving +60 uses 40 to finish edge 2, leaving 20, so x becomes 0.25.
    /// </summary>
    void minusLine(int lineID, float move, float inter, bool rectPositive)
    {
        float fMoveInter = inter + move;

        if (rideLineInter > fMoveInter)
        {
            if (rectPositive)
            {
                circlePos.x = (lineID + (fMoveInter / rideLineInter));
            }
            else
            {
                circlePos.x = (lineID + (1.0f - (fMoveInter / rideLineInter)));
            }

            return;
        }
        else
        {
            if (rectPositive)
            {
                ++lineID;
                
                if (lineID >= rideObj.VertexMax)
                {
                    lineID = 0;
                }

                move -= rideLineInter - inter;
                rideLineInter = rideObj.getLineInter(lineID, lineID + 1, circlePos.y);
                minusLine(lineID, move, 0.0f, true);
            }
            else
            {
                --lineID;

                if (lineID < 0)
                {
                    lineID = rideObj.VertexMax - 1;
                }

                move -= rideLineInter - inter;
                rideLineInter = rideObj.getLineInter(lineID, lineID - 1, circlePos.y);
                minusLine(lineID, move, 0.0f, false);
            }

            return;
        }
    }

    /// <summary>
    /// True when x lies beyond either end of the ride object's interval.
    /// </summary>
    public bool nowOutInterval()
    {
        return circlePos.x > rideObj.IntervalMax || circlePos.x < rideObj.IntervalMin;
    }

    public virtual void earthed()
    {
        circlePos.y = 0;
    }
}
