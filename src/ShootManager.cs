/*
 * Keeps a pool of PlayerCells2 clones under cellBox and hands them out in turn. charge takes the
 * next cell and charges it, fire releases that cell and forgets it, and ini stops every cell.
 * Start builds the pool, so it must run before charge indexes it.
 */
using UnityEngine;

public class ShootManager : MonoBehaviour {
    [SerializeField]
    Transform cellBox;
    [SerializeField]
    PlayerCells cellBase;
    [SerializeField]
    Transform particleHolder;
    [SerializeField]
    PlayerCells2 cellBase2;

    [SerializeField]
    PlayerCells3 cell3;

    PlayerCells2[] cells2;

    PlayerCells2 nowMovingCell;

    Vector2 bufV;

    void Start () {

        for(var i = 0; i < 6; ++i)
        {
            var in_cell = Instantiate(cellBase2);

            in_cell.transform.SetParent(cellBox.transform, false);
            in_cell.gameObject.SetActive(true);
        }

        // Also collects any active PlayerCells2 already under cellBox, so the pool can hold more
        // than six.
        cells2 = cellBox.GetComponentsInChildren<PlayerCells2>();
    }
	
	void Update () {
    }
    int cnt = 0;


    public void fire(PolygonTable in_circle, Vector2 in_pos, float vx, float vy)
    {
    }

    public void charge()
    {
        // cnt wraps to 0 after the last cell. With six cells, the seventh charge reuses the first.
        nowMovingCell = cells2[cnt];
        cnt++;
        if (cnt >= cells2.Length)
        {
            cnt = 0;
        }


        nowMovingCell.charge();
    }

    public void fire()
    {
        // A fire with no cell charged since the last fire does nothing.
        if(nowMovingCell != null)
        {
            nowMovingCell.fire();
        }


        nowMovingCell = null;
    }

    public void fire3()
    {
    }

    public void ini()
    {
        // ini can run before Start has filled the pool. It does nothing then.
        if (cells2 == null)
        {
            return;
        }
        foreach(var stock_cell in cells2)
        {
            stock_cell.stopCell();
        }
    }
}
