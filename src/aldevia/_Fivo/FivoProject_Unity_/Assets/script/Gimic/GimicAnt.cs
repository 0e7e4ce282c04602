/*
 * Shrinks the attached PolygonTable's radius while the player rides it with circlePos.y above
 * zero, and grows it back otherwise. sec counts frames between 0 and secMax. The radius is lerped
 * from BaseR − minusValue up to the starting BaseR by sec/secMax.
 */
using UnityEngine;

public class GimicAnt : MonoBehaviour
{
    PolygonTable table;
    int sec;
    int secMax;
    int backSec;
    float baseR = 1;
    bool changed = true;

    [SerializeField]
    float minusValue =100;

    [SerializeField]
    float frameSec = 3;

    // Use this for initialization
    void Start()
    {
        table = transform.GetComponent<PolygonTable>();
        baseR = table.BaseR;
        // A frameSec of 3 gives 180 frames for a full shrink or regrow.
        secMax = (int)(frameSec * 60);
        sec = secMax;
    }

    // Update is called once per frame
    void Update()
    {

        if (table.RideOn)
        {
            // タマゴの上にいるとき
            if (PlayerUpdate.Instance.circlePos.y <= 0)
            {
                sec++;
                if (sec > secMax)
                {
                    sec = secMax;
                }
            }
            // 卵から出てるとき
            else
            {
                sec--;
                if (sec < 0)
                {
                    sec = 0;
                }
            }
        }
        // 卵に乗ってないとき
        else
        {
            sec++;
            if (sec > secMax)
            {
                sec = secMax;
            }
        }

        // BaseR is written only when the count changed, so a table at rest is left alone. With sec
        // at 90 of 180, the radius is BaseR − minusValue/2.
        if (backSec != sec)
        {
            table.BaseR = Mathf.Lerp(baseR-minusValue, baseR,(float)sec/ (float)secMax);
        }

        backSec = sec;
    }
}
