/*
 * Counts deaths at one checkpoint and fades a hint canvas in after the third respawn. Update is a
 * small state machine: WAIT_DEAD waits for DEATH while the player's checkpoint matches, and
 * WAIT_ALIVE waits for NORMAL and counts one death. No case handles DRAWED, so once the hint is
 * drawn the component stays idle. Awake hides the canvas until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OverTutorial : MonoBehaviour
{

    public enum Step
    {
        WAIT_DEAD,
        WAIT_ALIVE,
        DRAWED,
    }

    [SerializeField] GimicCheckPoint checkPoint;

    [SerializeField] CanvasGroup canvasGroup;

    Step step;
    int deathCount = 0;

    void Awake()
    {
        canvasGroup.alpha = 0;
        canvasGroup.gameObject.SetActive(false);
    }

    void Update()
    {
        switch(step) {
            case Step.WAIT_DEAD:
                if(PlayerUpdate.Instance.State == PlayerUpdate.STATE.DEATH &&
                PlayerUpdate.Instance.CheckPoint == checkPoint) {
                    step = Step.WAIT_ALIVE;
                }
                break;
            case Step.WAIT_ALIVE:
                if(PlayerUpdate.Instance.State == PlayerUpdate.STATE.NORMAL) {
                    /// プレイヤーが生き返ったら(リスポーンしたら)
                    deathCount += 1;
                    // Example: the first two respawns return to WAIT_DEAD, and the third reaches 3
                    // and draws.
                    if(deathCount >= 3) {
                        StartCoroutine(draw());
                        step = Step.DRAWED;
                    }else {
                        step = Step.WAIT_DEAD;
                    }
                }
                break;
        }
    }

    IEnumerator draw()
    {
        canvasGroup.gameObject.SetActive(true);
        float cnt = 0;
        while(cnt < 1) {
            // At 0.05 per frame the fade takes 20 frames, clamped at exactly 1.
            cnt += 0.05f;
            if(cnt > 1) cnt = 1;
            canvasGroup.alpha = cnt;
            yield return null;
        }
    }
}
