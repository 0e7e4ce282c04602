/*
 * Moves a LineRunner around its baseCircle, drawing and then erasing half of the circle's outline
 * in a loop. In PAINTING it advances the runner by 25 per frame and raises IntervalMax to the
 * runner's position, so the visible arc follows it. At half the vertex count it enters MOVING1,
 * which slides the runner across the diameter and turns the enemy's z rotation from 0 to 180 over
 * 20 frames. ERASING then raises IntervalMin behind the runner. MOVING2 repeats the slide and
 * clears both bounds before painting starts again.
 */
using UnityEngine;

public class EnemyPainter : EnemyBase
{
    enum State
    {
        WAITING,      //　待機
        PAINTING,     //　描画中
        MOVING1,      //　移動1
        ERASING,      //　消去中
        MOVING2       //　移動2
    }

    State state;
    float speed = 0.1f;
    float cnt;
    Vector3 bufPos;
    float circleLength;
    [SerializeField]
    LineRunner lineRunner;

    // Use this for initialization
    public override void init()
    {
        base.init();
        lineRunner.setRideObj(baseCircle);

        lineRunner.circlePos.x = 0;
        // The run covers half the circle: verTexMax 64 gives a length of 32.
        circleLength = baseCircle.verTexMax/2f;


        state = State.PAINTING;
        cnt = 0;

        // Both bounds at zero make an empty arc, which painting then widens.
        baseCircle.IntervalMin = 0;
        baseCircle.IntervalMax = 0;
    }

    // Update is called once per frame
    void Update()
    {

        switch (state)
        {
            case State.PAINTING:
                painting();
                break;

            case State.MOVING1:
                if (moving())
                {
                    state = State.ERASING;
                    cnt = 0;
                }
                break;

            case State.ERASING:
                erasing();
                break;

            case State.MOVING2:
                if (moving())
                {
                    state = State.PAINTING;
                    cnt = 0;
                    baseCircle.IntervalMin = 0;
                    baseCircle.IntervalMax = 0;
                }
                break;
        }
        // The enemy is placed wherever the runner is on the line.
        transform.position = lineRunner.transform.position;
    }


    void painting()
    {
        lineRunner.moveCircleX(25);
        // The overshoot is clamped to circleLength so the arc ends exactly at the halfway point.
        if (lineRunner.circlePos.x >= circleLength)
        {
            lineRunner.circlePos.x = circleLength;
            state = State.MOVING1;
        }
        lineRunner.transform.localPosition = lineRunner.getLinePos(false);
        // The visible arc runs from IntervalMin up to the runner, and makeLines rebuilds it every
        // frame.
        baseCircle.IntervalMax = lineRunner.circlePos.x;
        baseCircle.makeLines();
        bufPos.Set(0, 0, Mathf.Lerp(0, 180, lineRunner.circlePos.x/ circleLength));

    }

    bool moving()
    {
        // Adding 0.05 per frame reaches 1 after 20 frames. circlePos.x is zeroed at that point so
        // the next phase starts from the beginning of the circle.
        cnt += 0.05f;
        if (cnt > 1)
        {
            cnt = 1;
            lineRunner.circlePos.x = 0;
        }

        bufPos.Set(Mathf.Lerp(-baseCircle.BaseR, baseCircle.BaseR, cnt), 0, 0);
        lineRunner.transform.localPosition = bufPos;

        bufPos.Set(0, 0, Mathf.Lerp(0, 180, cnt));
        transform.eulerAngles = bufPos;

        return cnt >= 1;
    }

    void erasing()
    {

        lineRunner.moveCircleX(25);
        if (lineRunner.circlePos.x >= circleLength)
        {
            lineRunner.circlePos.x = circleLength;
            state = State.MOVING2;
        }
        lineRunner.transform.localPosition = lineRunner.getLinePos(false);
        // Raising the lower bound removes the arc behind the runner.
        baseCircle.IntervalMin = lineRunner.circlePos.x;
        baseCircle.makeLines();
    }
}
