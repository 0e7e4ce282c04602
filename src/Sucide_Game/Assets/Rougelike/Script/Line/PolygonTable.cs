/*
 * Ground shaped as a regular polygon. getCircum places fractional vertex i at angle AngleOneSide·i
 * on a circle of radius baseR + height. makeLines first handles the resetEdit switch, then resizes
 * the line to verTexMax + 1 points so the last point can close the loop before the base fill.
 */
using UnityEngine;
using DG.Tweening;

public class PolygonTable : LineEarthBase
{
    public override Vector2 getCircum(float i, float height)
    {
        interR = baseR + height;

        // A zero angle, as before Awake has set it, is rebuilt from VertexMax.
        if (AngleOneSide <= 0)
        {
            AngleOneSide = (360.0f / VertexMax);
        }

        return new Vector2(Mathf.Cos(AngleOneSide * i * Mathf.Deg2Rad) * interR, Mathf.Sin(AngleOneSide * i * Mathf.Deg2Rad) * interR);
    }

    public override void makeLines()
    {
        if (resetEdit)
        {
            resetCircle();
        }

        if (vectorLine != null)
        {
            vectorLine.Resize(verTexMax + 1);
        }

        if (vectorObject == null)
        {
            return;
        }

        base.makeLines();
    }
}
