/*
 * Holds the behaviour enemies share: colour, hit points and death. Start can attach a
 * line-particle trail tinted with the unit colour, then calls the virtual init hook for
 * subclasses. Each hit takes one point, with a floor at zero. At zero the collider is turned off
 * and the object shrinks to nothing in a coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EnemyBase : MonoBehaviour
{
    PlayerUpdate.UNIT_COLOR unitColor = PlayerUpdate.UNIT_COLOR.BLACK;
    public PlayerUpdate.UNIT_COLOR getUnitColor() { return unitColor; }

    [SerializeField]
    bool zank;

    [SerializeField]
    Image[] baseImage;

    float nowHP;
    Collider2D baseColl;

    [SerializeField]
    Color defaultBlack = Color.black;
    public Color DefaultBlack { get { return defaultBlack; } }

    public PolygonTable baseCircle { get; set; }


    void Awake()
    {
        baseColl = transform.GetComponent<Collider2D>();
    }

    // Use this for initialization
    protected void Start()
    {
        if (zank)
        {
            var trj = LineParticleManager.Instance.input(transform);
            trj.setColor(PlayerBody.getUnitColor(unitColor));
        }


        init();
    }

    public virtual void init()
    {
    }

    public void hit()
    {
        // The clamp in inDamage keeps nowHP at or above zero, so the check below catches the
        // moment it runs out.
        inDamage(-1);

        if (nowHP <= 0)
        {
            slain();
        }
    }

    void inDamage(float v)
    {
        nowHP += v;
        if (nowHP < 0)
        {
            nowHP = 0;
        }
    }


    public virtual void setUnitColor(PlayerUpdate.UNIT_COLOR c)
    {
        unitColor = c;
        // A null array or null entries are skipped, and the colour is still recorded.
        if (baseImage != null)
        {
            // カラーチェンジ
            var col = getColor(c);

            foreach (var b in baseImage)
            {
                if (b != null)
                {
                    b.color = col;
                }
            }
        }
    }

    protected Color getColor(PlayerUpdate.UNIT_COLOR c)
    {
        // BLACK uses the serialized defaultBlack, so each enemy can set its own black; other
        // colours come from PlayerBody.getUnitColor.
        return c == PlayerUpdate.UNIT_COLOR.BLACK ? defaultBlack: PlayerBody.getUnitColor(c);
    }



    void slain()
    {
        // The collider is turned off before the shrink starts, so a dying enemy takes no further
        // hits.
        baseColl.enabled = false;
        StartCoroutine(deathAnime());
    }

    IEnumerator deathAnime()
    {

        Vector3 sc = Vector3.one;
        // Scale drops by 0.2 per frame (1.0, 0.8, 0.6 …) and reaches about zero after five or six
        // frames; the assignment after the loop forces exactly zero in spite of float rounding.
        while (sc.x > 0)
        {
            sc.x -= 0.2f;
            sc.y -= 0.2f;
            transform.localScale = sc;
            yield return null;
        }
        transform.localScale = Vector3.zero;
    }
}
