/*
 * Links a chain of GimicRideTape circles between a go circle and a back circle. Start hands each
 * tape the directions to its neighbours. The first tape's previous neighbour is goCircle and the
 * last tape's next neighbour is backCircle. On the frame the player first rides goCircle or
 * backCircle, Update turns every tape toward GO or BACK and plays a spin sound.
 */
using UnityEngine;

public class GimicRideTapeSwitch : MonoBehaviour
{
    [SerializeField]
    private PolygonTable goCircle;
    [SerializeField]
    private PolygonTable backCircle;
    [SerializeField]
    private GimicRideTape[] rideCircles;

    /// <summary>
    /// Edge flags. They are reset when the player leaves a circle, so each landing triggers the
    /// tapes once.
    /// </summary>
    private bool startMoved;
    private bool endMoved;
    private Allow nowAllow = Allow.BACK;
    // Start is called before the first frame update
    void Start()
    {
        //方向の設定
        for (int i = 0; i < rideCircles.Length; i++)
        {
            setRect(i != 0 ? rideCircles[i - 1].transform : goCircle.transform
                , rideCircles[i]
                , i < rideCircles.Length - 1 ? rideCircles[i + 1].transform : backCircle.transform);
        }
    }

    // Update is called once per frame
    void Update()
    {

        if (goCircle.RideOn && !startMoved)
        {
            foreach (var circle in rideCircles)
            {
                circle.setAllow(Allow.GO);
            }
            nowAllow = Allow.GO;
            startMoved = true;
            SoundManager.Instance.play(SoundLibrary.SE.spin);
        }
        else if (!goCircle.RideOn)
        {
            startMoved = false;
        }


        if (backCircle.RideOn && !endMoved)
        {
            foreach (var circle in rideCircles)
            {
                circle.setAllow(Allow.BACK);
            }
            nowAllow = Allow.BACK;
            endMoved = true;
            SoundManager.Instance.play(SoundLibrary.SE.spin);
        }
        else if (!backCircle.RideOn)
        {
            endMoved = false;
        }
    }


    private void setRect(Transform s, GimicRideTape r, Transform e)
    {
        // Each angle is the Atan2 direction in degrees from the tape to its neighbour, minus 20. A
        // neighbour straight above gives 90 - 20 = 70.
        r.setRect(Mathf.Atan2((s.position.y - r.transform.position.y),
            s.position.x - r.transform.position.x) * Mathf.Rad2Deg - 20.0f,
            Mathf.Atan2((e.position.y - r.transform.position.y),
            e.position.x - r.transform.position.x) * Mathf.Rad2Deg - 20.0f);
    }

    public enum Allow
    {
        GO,
        BACK
    }
}
