/*
 * Moves the object around a closed loop of offsets in poses, added to its starting local position.
 * Each segment takes speed update calls. NORMAL objects move from the start, while RIDE objects
 * wait until rideSwitch is ridden and then never stop. A pause handler disables the component
 * while the game is paused.
 */
using UnityEngine;


public class GimicTrip : GimicBase
{
    [SerializeField]
    protected int speed = 100;
    [SerializeField]
    private Type type;
    [SerializeField]
    protected Vector3[] poses;
    [SerializeField]
    private PolygonTable rideSwitch;
    protected Vector3 defaultPos { get; set; }
    protected int nowPos { get; set; }
    protected int nextPos { get; set; }
    protected int cnt { get; set; }
    private void Start()
    {
        nowPos = 0;
        nextPos = 1;
        defaultPos = transform.localPosition;
        // poses are offsets, so poses[0] is added to the scene position rather than replacing it.
        transform.localPosition = poses[nowPos] + defaultPos;

        PauseManager.Instance.add((bool inPause) =>
        {
            // The lambda stays registered after the object is destroyed, so this check keeps it
            // from touching a dead component.
            if (this == null) return;
            enabled = !inPause;
        });

        move = (type == Type.NORMAL);
    }


    public enum Type
    {
        NORMAL,
        RIDE,
    }

    private Vector3 bufPos;
    private bool move;
    public override void update()
    {
        base.update();
        // After move becomes true it is never cleared, so one ride starts the loop for good.
        if (!move)
        {
            move = rideSwitch.RideOn;
        }

        if (move)
        {
            result();
            cnt++;
        }

        //流がオーバーしたら
        if (cnt >= speed)
        {
            //ポジションの初期化
            cnt = 0;
            // Both indices wrap, so the last pose leads back to the first.
            nowPos++;
            if (nowPos >= poses.Length)
            {
                nowPos = 0;
            }
            nextPos++;
            if (nextPos >= poses.Length)
            {
                nextPos = 0;
            }
        }
    }

    public virtual void result()
    {
        // Linear interpolation between two poses. With (0,0) and (100,0), a speed of 100 and cnt
        // 25, the result is (25,0) plus defaultPos. z is forced to 0.
        bufPos = poses[nowPos] + (poses[nextPos] - poses[nowPos]) / speed * cnt + defaultPos;
        bufPos.z = 0;
        transform.localPosition = bufPos;
    }

}
