using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Timed mission. createMissonParts instantiates a UI prefab and finds its bar, texts and clock
/// hand by child index. readyRun fills the gauge from empty to full over 1.5 seconds, waits 0.5
/// seconds, then starts timeRun, which counts down from missionTime. Reaching zero stops the
/// mission and kills the player. A pause listener stops and restarts the countdown, and
/// clearMission stops it.
/// </summary>
public class MissonTimeAttack : MissonBase
{
    [SerializeField]
    private float missionTime = 60;

    [SerializeField]
    private GameObject parts;

    [SerializeField]
    private MissionTimeNode clearNode;

    private IEnumerator runningCr;

    private RectTransform timeBer;
    private Text clearEffect;
    private Image clockHand;
    private Text timeText;

    private Vector2 bufV2;
    private Vector3 bufV3;

    public MissonTimeAttack()
    {
        bufV2 = Vector2.zero;
        bufV3 = Vector3.zero;
    }

    void Start()
    {
        // Passing the same IEnumerator back to StartCoroutine resumes it where it stopped, so
        // pausing does not reset the remaining time.
        PauseManager.Instance.add(delegate(bool b)
        {
            if (runningCr == null)
            {
                return;
            }

            if (b)
            {
                StopCoroutine(runningCr);
            }
            else
            {
                StartCoroutine(runningCr);
            }
        });
    }

    IEnumerator timeRun()
    {
        float time = missionTime;

        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            if (time <= 0.0f)
            {
                time = 0.0f;
            }

            // setTime receives the fraction of time remaining, so the gauge empties as time runs
            // out.
            setTime(time / missionTime);
            yield return null;
        }

        MissionBoard.Instance.missionStop();

        PlayerUpdate.Instance.inDeath();

        // Clearing runningCr makes later pause toggles and stopMission do nothing.
        runningCr = null;

        MissionBoard.Instance.missionStop();
    }

    public override void stopMission()
    {
        if (runningCr != null)
        {
            StopCoroutine(runningCr);
            runningCr = null;
        }
    }

    public override void clearMission()
    {
        stopMission();
    }

    override protected IEnumerator readyRun()
    {
        readyGo = true;

        float readyTime = 1.5f;

        float time = readyTime;

        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            if (time <= 0.0f)
            {
                time = 0.0f;
            }

            // During the ready phase the gauge fills upward from 0 to 1.
            setTime(1.0f - time / readyTime);
            yield return null;
        }

        time    = 0.5f;
        while(time > 0.0f)
        {
            time -= Time.deltaTime;
            yield return null;
        }

        readyGo     = false;

        runningCr   = timeRun();
        StartCoroutine(runningCr);
        yield return null;
    }

    /// <summary>
    /// v is a 0 to 1 fraction. With missionTime 60 and v 0.5, the bar is 360 wide, the text reads
    /// "30.00" and the hand points to 180 degrees. createMissonParts must have run first.
    /// </summary>
    private void setTime(float v)
    {
        bufV2.Set(0, timeBer.sizeDelta.y);
        bufV2.x             = Mathf.Lerp(0, 720, v);
        timeBer.sizeDelta   = bufV2;

        timeText.text       = string.Format("{0:f2}", Mathf.Lerp(0, missionTime, v));

        bufV3.Set(0, 0, 0);
        bufV3.z                     = Mathf.Lerp(0, 360, v);
        clockHand.transform.localEulerAngles    = bufV3;
    }

    public override string getMissionName()
    {
        // The time is truncated to an int for display, so 60.9 shows as 60.
        return (int)missionTime + "秒以内にゴールまでたどり着け";
    }

    public override void createMissonParts(GameObject parentObj)
    {

        var d = Instantiate(parts);
        d.transform.SetParent(parentObj.transform, false);

        // Depends on the prefab's child order: 0 is the bar, 1 is the effect text, 2 is the clock
        // (its first child is the hand) and 3 is the time text.
        timeBer                 = d.transform.GetChild(0).GetComponent<RectTransform>();
        clearEffect             = d.transform.GetChild(1).GetComponent<Text>();
        clockHand               = d.transform.GetChild(2).GetChild(0).GetComponent<Image>();
        timeText                = d.transform.GetChild(3).GetComponent<Text>();
    }
}
