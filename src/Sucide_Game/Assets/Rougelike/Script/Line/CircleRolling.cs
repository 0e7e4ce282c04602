/*
 * A PolygonTable that acts only while a grounded player rides it, meaning no jumps and circlePos.y
 * at or below zero. Each frame it applies its stored angle to its rotation and keeps that angle
 * within [0, 360).
 */
using UnityEngine;

public class CircleRolling : PolygonTable
{
    Vector3 angle = Vector3.zero;

    void Update()
    {
        if (!RideOn)
        {
            return;
        } 

        if(RidingPlayer != null &&  RidingPlayer.JumpCnt == 0 && RidingPlayer.circlePos.y <= 0)
        {
            rolling();
        }
    }

    void rolling()
    {
        transform.localEulerAngles = angle;

        if (angle.z < 0)
        {
            angle.z += 360;
        }
        else if (angle.z >= 360)
        {
            angle.z -= 360;
        }
    }
}
