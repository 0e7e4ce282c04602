/*
 * Keeps its own table almost collapsed, at radius 0.01, until the player first rides rideTable. It
 * then grows the table back to its original radius over 20 frames and rebuilds the lines each
 * frame. Once started, the growth is not undone here.
 */
using UnityEngine;

public class GimicExpro : MonoBehaviour
{

    LineEarthBase myTable;
    float baseR;

    [SerializeField]
    LineEarthBase rideTable;

    // Use this for initialization
    void Start()
    {
        myTable = transform.GetComponent<LineEarthBase>();
        baseR = myTable.BaseR;
        myTable.BaseR = 0.01f;
        myTable.makeLines();
    }

    float inter;
    bool rode;

    // Update is called once per frame
    void Update()
    {
        if (rideTable.RideOn)
        {
            rode = true;
        }

        if (rode && inter < 1)
        {
            inter+=0.05f;
            if (inter >= 1)
            { 
                inter = 1;
            }
            myTable.BaseR = Mathf.Lerp(0.01f, baseR, inter);
            myTable.makeLines();
        }
    }
}
