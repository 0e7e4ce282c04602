/*
 * Plays "close" when the object starts being moved and "open" once it stops. backPos holds the
 * previous frame's position, and a 0.01 distance between frames decides moving versus still.
 * Pausing turns this component off.
 */
using UnityEngine;

public class EnemyUrchine2 : EnemyBase
{
    [SerializeField]
    Animator anime;

	// Use this for initialization
	void Start () {
        base.Start();
        PauseManager.Instance.add(delegate (bool inPause)
        {
            enabled = !inPause;

        });
        backPos = transform.position;
    }

    bool moving = false;
    bool open = true;
    Vector3 backPos;

    // Update is called once per frame
    void Update () {

        // 動いているときに
        if (moving)
        {
            // 移動終了したとき
            if (Vector3.Distance(transform.position, backPos) <= 0.01f)
            {
                moving = false;
                anime.Play("open");
            }
        }
        // 動いてないときに移動したとき
        else if (Vector3.Distance(transform.position, backPos) >= 0.01f)
        {
            moving = true;
            anime.Play("close");
        }

        // The position is saved every frame, so the next frame compares against one frame's
        // movement only.
        backPos = transform.position;

    }
}
