/*
 * Runs a coroutine that shows an image and lowers it from the player's current circlePos height on
 * the player's ground down to height 0, then hides it. Calling run again stops the running pass
 * and starts a new one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerCells3 : LineRunner
{
    [SerializeField]
    PlayerTrajectory zank;

    IEnumerator nowRunning;
    float v;

    public void run()
    {
        // Stopping the previous pass first keeps one coroutine moving the object.
        if (nowRunning != null)
        {
            StopCoroutine(nowRunning);
        }

        nowRunning = runUpdate();
        StartCoroutine(nowRunning);
    }

    IEnumerator runUpdate()
    {
        v = 0;

        transform.GetComponent<UnityEngine.UI.Image>().enabled = true;

        setRideObj(PlayerUpdate.Instance.getRideObj());
        circlePos = PlayerUpdate.Instance.circlePos;
        transform.localPosition = getLinePos(true);

        zank.resetGlobalPos(transform.position);

        float time = 0.0f;
        // Steps by a fixed 30 per frame, not scaled by deltaTime. Example: height 100 above BaseR
        // 10 takes three frames (70, 40, 10) before snapping to 0.
        while (circlePos.y > rideObj.BaseR)
        {
            transform.localPosition = getLinePos(true);
            v = 30;
            if (v >= 30)
            {
                v = 30;
            }
            circlePos.y -= v;
            time += Time.deltaTime;
            yield return null;
        }

        circlePos.y = 0.0f;
        transform.localPosition = getLinePos(false);


        zank.setGlobalPos(transform.position);

        transform.GetComponent<UnityEngine.UI.Image>().enabled = false;

        nowRunning = null;
    }
}
