/*
 * GimicTrip variant that interpolates world Euler angles between poses instead of position, with
 * no defaultPos offset.
 */
using UnityEngine;


public class GimicTripSpin : GimicTrip
{

    public override void result()
    {
        transform.eulerAngles = poses[nowPos] + (poses[nextPos] - poses[nowPos]) / speed * cnt;
    }
}
