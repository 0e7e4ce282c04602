/*
 * Builds a stepped coaster path of line + 1 points when resetEdit is set, then clears the flag, so
 * the path is rebuilt only on request. The same points go into the EdgeCollider2D, so collision
 * matches the drawn line.
 */
using UnityEngine;
using Vectrosity;

public class CoasterJabara : CoasterBase
{

    [SerializeField]
    float width = 100;
    [SerializeField]
    float height = 100;

    [SerializeField]
    int line = 5;



    void draw()
    {
        vectorLine.Resize(line + 1);
        // This keeps verTexMax equal to the point count, which CoasterBase uses for the ride's
        // end.
        verTexMax = line + 1;

        Vector2 b = Vector2.zero;
        vectorLine.points2[0] = b;

        for (int i = 1; i <= line; i++)
        {
            switch (i % 6)
            {
                case 0:     // ┌
                case 1:
                    b.x += width;
                    break;
                case 2:
                case 5:
                    b.y += height;
                    break;
                case 3:     //  ┐↑
                case 4:
                    b.x -= width;
                    break;
            }

            vectorLine.points2[i] = b;
        }
        vectorLine.Draw();
        transform.GetComponent<EdgeCollider2D>().points = vectorLine.points2.ToArray();

    }

    public override void coastValigate()
    {
        // Nothing is redrawn unless resetEdit was set.
        if (resetEdit)
        {
            draw();
        }
        else
        {
            return;
        }
        resetEdit = false;

        if (vectorObject == null)
        {
            return;
        }
    }
}
