/*
 * Shows or hides its gimmicks and enemies depending on whether the collider of the first or second
 * switchCircle is enabled. Start registers it with EnemyActiveManager, which calls update in
 * rotation. SetActive runs only when the combined state changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectActivator : MonoBehaviour
{
    bool nowActive;

    [SerializeField]
    PolygonTable[] switchCircle;
    [SerializeField]
    GimicBase[] gimics;
    [SerializeField]
    EnemyBase[] enemyes;

    void Start()
    {
        EnemyActiveManager.Instance.add(this);
    }

    public void update()
    {
        // With no switchCircle, the objects keep their current active state.
        if(switchCircle.Length <=0)
        {
            return;
        }


        // A null entry counts as disabled, and entries past the second are ignored.
        bool b = false;
        if (switchCircle[0] != null)
        {
            b = switchCircle[0].coll.enabled;
        }

        if (switchCircle.Length >= 2)
        {
            if (switchCircle[1] != null)
            {
                b = b || switchCircle[1].coll.enabled;
            }
        }


        // 違うときだけ検査
        if (b != nowActive)
        {
            nowActive = b;
            foreach (var g in gimics)
            {
                g.gameObject.SetActive(nowActive);
            }
            foreach (var e in enemyes)
            {
                e.gameObject.SetActive(nowActive);
            }

        }
    }



}
