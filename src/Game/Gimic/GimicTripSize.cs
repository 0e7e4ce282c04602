/*
 * Makes a circle's BaseR pulse by moving a counter between 0 and speed, one step per frame, and
 * mapping it linearly onto minSize..maxSize.
 */
using UnityEngine;
public class GimicTripSize : MonoBehaviour
{
    [SerializeField]
    private int minSize = 300;
    [SerializeField]
    private int maxSize = 500;
    [SerializeField]
    private int speed = 60;

    private State state = State.TO_BIG;

    private PolygonTable table;
    private int nowCnt;
    // Start is called before the first frame update
    void Start()
    {
        table = transform.GetComponent<PolygonTable>();
    }

    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case State.TO_BIG:
                nowCnt++;
                // The counter is clamped to speed and the direction flips, so both ends are held
                // for one extra frame.
                if (nowCnt > speed)
                {
                    nowCnt = speed;
                    state = State.TO_SMALL;
                }
                break;
            case State.TO_SMALL:
                nowCnt--;
                if (nowCnt < 0)
                {
                    nowCnt = 0;
                    state = State.TO_BIG;
                }
                break;
        }

        // With min 300, max 500, speed 60 and nowCnt 30, BaseR is 400.
        table.BaseR = Mathf.Lerp(minSize, maxSize, (float)nowCnt / speed);
    }

    enum State
    {
        TO_SMALL,
        TO_BIG,
    }

}
