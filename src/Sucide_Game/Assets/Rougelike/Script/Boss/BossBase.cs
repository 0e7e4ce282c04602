/*
 * Runs a boss's life cycle. Start clones the star template twice under the parent and points each
 * clone back at this boss. battleStart refills HP and shows the main object, and setNowAct runs
 * the hook for the new phase before recording it. Each bulletHit shakes the camera and removes one
 * HP. With maxHP 2, the first hit moves to FIGHTING, the second moves to DEATH, and later hits are
 * ignored.
 */
using UnityEngine;
using DG.Tweening;

public class BossBase : MonoBehaviour
{
    protected enum Act
    {
        WAITING = 0,
        APPEAR,
        FIGHTING,
        DEATH
    }

    [SerializeField]
    private GameObject mainObject;
    [SerializeField]
    private BossStar starMasterObj;
    private BossStar[] starObj;

    private int maxHP = 2;
    private int HP;
    
    private Act nowAct;

    void Start()
    {
        starObj = new BossStar[2];
        for (int i = 0; i < starObj.Length; ++i)
        {
            GameObject tmpObj = Instantiate(starMasterObj.gameObject);
            starObj[i] = tmpObj.GetComponent<BossStar>();
            starObj[i].transform.SetParent(transform.parent, false);
            starObj[i].targetObj = this;
            starObj[i].gameObject.SetActive(true);
        }
    }

    public virtual void battleStart()
    {
        HP = maxHP;
        nowAct = Act.WAITING;
        mainObject.SetActive(true);
    }
    
    protected virtual void InitFighting() { }
    protected virtual void InitDeath() { }

    /// <summary>
    /// Entering APPEAR calls battleStart, which sets nowAct to WAITING, but the assignment after
    /// the switch then overwrites it with APPEAR.
    /// </summary>
    protected void setNowAct(Act in_act)
    {
        switch(in_act) 
        {
            case Act.APPEAR:
                battleStart();
                break;
            case Act.FIGHTING:
                InitFighting();
                break;
            case Act.DEATH:
                InitDeath();
                break;
        }

        nowAct = in_act;
    }

    protected void battleEnd()
    {
        mainObject.SetActive(false);
    }

    protected void putStar(Vector3 p)
    {
        p.z = 0.0f;
        starObj[0].setUp(p);
    }

    public virtual void bulletHit()
    {
        if (nowAct == Act.DEATH)
        {
            return;
        }

        GameCamera.Instance.cameraQuake(0.2f, 0.1f);

        if (--HP <= 0)
        {
            setNowAct(Act.DEATH);
        }
        else
        {
            setNowAct(Act.FIGHTING);
        }
    }
}
