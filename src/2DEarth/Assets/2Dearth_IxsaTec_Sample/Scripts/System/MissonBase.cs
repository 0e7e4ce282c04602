/*
 * Abstract base class for missions. When a Player-tagged collider enters, and no mission is
 * running, the player is stopped and missionDescRun begins. That coroutine registers the mission
 * with MissionBoard and builds its parts. It pans the camera to cameraTarget over 0.5 seconds,
 * holds for 5 seconds and pans back, then waits for the board to leave NOW_SET_UP. It then runs
 * the subclass's readyRun until readyGo is false, and finally returns the player to NORMAL.
 */
using UnityEngine;
using System.Collections;

public abstract class MissonBase : MonoBehaviour
{
    [SerializeField]
    private Transform cameraTarget;

    private const float CAMERA_MOVE_TIME = 0.5f;

    /// <summary>
    /// readyRun sets this while it is busy and clears it when done. missionDescRun waits on it.
    /// </summary>
    protected bool readyGo = false;

    public abstract void stopMission();

    public abstract void clearMission();

    abstract protected IEnumerator readyRun();

    public abstract string getMissionName();

    public abstract void createMissonParts(GameObject parentObj);

    public virtual IEnumerator missionDescRun(PlayerUpdate player)
    {

        yield return null;
        float countTime = 0;
        MissionBoard.Instance.missionStart(this);

        createMissonParts(MissionBoard.Instance.freeBox.gameObject);

        // The last step can push countTime past 0.5, but Vector2.Lerp clamps t at 1. The reset
        // below makes the return pan start exactly at the target.
        while (countTime <= CAMERA_MOVE_TIME)
        {
            countTime +=  Time.deltaTime;

            GameCamera.Instance.setPos = Vector2.Lerp(transform.position, cameraTarget.position, countTime / CAMERA_MOVE_TIME);

            yield return null;
        }
        countTime = CAMERA_MOVE_TIME;

        float waitTime = 5.0f;
        while (waitTime >= 0.0f)
        {
            waitTime -= Time.deltaTime;
            yield return null;
        }

        // The return pan ends with countTime slightly negative, which Lerp clamps back to the
        // mission's own position.
        while (countTime >= 0f)
        {
            countTime -= Time.deltaTime;

            GameCamera.Instance.setPos = Vector2.Lerp(transform.position, cameraTarget.position, countTime / CAMERA_MOVE_TIME);

            yield return null;
        }
        MissionBoard.Instance.textDownStart();

        while (MissionBoard.Instance.state == MissionBoard.State.NOW_SET_UP)
        {
            yield return null;
        }

        // StartCoroutine runs readyRun up to its first yield right away, so readyGo is already
        // true on the next line whenever the subclass sets it first.
        readyGo     = false;
        StartCoroutine(readyRun());
        while (readyGo)
        {
            yield return null;
        }

        player.State = PlayerUpdate.STATE.NORMAL;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (MissionBoard.Instance.state == MissionBoard.State.RUNNING)
            {
                return;
            }

            PlayerUpdate p  = other.gameObject.GetComponent<PlayerUpdate>();

            p.State         = PlayerUpdate.STATE.STOP;

            StartCoroutine(missionDescRun(p));
        }
    }
}
