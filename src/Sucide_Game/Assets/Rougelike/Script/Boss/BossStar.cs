/*
 * A projectile the player sends at the boss. setUp places it and resets its trail. The first
 * Player-layer trigger starts shoot, which flies it from where it is to targetObj over about 100
 * frames with one full sine wobble of 12.8 units. At the end it hides and reports bulletHit. The
 * shooting flag ignores further triggers while it is in flight.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BossStar : MonoBehaviour
{
    [SerializeField]
    private PlayerTrajectory zank;
    [SerializeField]
    private Image image;
    [SerializeField]
    private Collider2D coll;

    public BossBase targetObj
    {
        get;
        set;
    }

    private bool shooting;

    void Start()
    {
        image.enabled = true;
        coll.enabled  = true;
        shooting      = false;

        // Moves the trail object up to this object's parent so it no longer moves with the star.
        zank.transform.SetParent(transform.parent);
    }

    public void setUp(Vector3 pos)
    {
        transform.position = pos;
        zank.resetGlobalPos(pos);

        image.enabled = true;
        coll.enabled  = true;
        shooting      = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (shooting)
        {
            return;
        }

        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            shooting = true;
            StartCoroutine(shoot());
        }
    }

    IEnumerator shoot()
    {
        float cnt = 0.0f;
        Vector2 startPos = transform.position;
        Vector2 p        = Vector2.zero;

        // Chooses the wobble axis. When the gap in absolute y is larger than the gap in absolute
        // x, the sideways offset goes on x; otherwise it goes on y.
        bool st = (Mathf.Abs(startPos.x) - Mathf.Abs(targetObj.transform.position.x) < Mathf.Abs(startPos.y) - Mathf.Abs(targetObj.transform.position.y));

        while (cnt <= 1.0f)
        {
            p = Vector2.Lerp(startPos, targetObj.transform.position, cnt);
            if (st)
            {
                p.x += Mathf.Sin(Mathf.Deg2Rad * cnt * 360.0f) * 12.8f;
            }
            else
            {
                p.y += Mathf.Sin(Mathf.Deg2Rad * cnt * 360.0f) * 12.8f;
            }

            transform.position = p;

            // Steps of 0.01 with the <= test give roughly 100 frames of flight.
            cnt += 0.01f;
            yield return null;
        }


        coll.enabled  = false;
        image.enabled = false;
        shooting = false;
        targetObj.bulletHit();
    }
}
