/*
 * A single projectile segment of a roulette ring. Its position is the node's radius plus its own
 * offset R along its slot angle rect, scaled by distance / 250. Parts that are not ready ignore
 * color and shot requests and stay transparent. A shot waits lagTime frames and moves outward by
 * speed each frame until the combined radius reaches 900, then fades out by 0.05 alpha per frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class RouletteParts : EnemyBase
{
    [SerializeField]
    private Image partImage;

    public BossRouletteNode rouletteNode
    {
        get;
        set;
    }
    public float R
    {
        get;
        set;
    }
    public float rect
    {
        get;
        set;
    }

    private bool ready;

    private Vector2 buf = Vector2.zero;

    public void setColorType(PlayerUpdate.UNIT_COLOR in_unitColor)
    {
        if (!ready)
        {
            return;
        }

        setUnitColor(in_unitColor);
        Color c = PlayerBody.getUnitColor(in_unitColor);
        c.a = 0.8f;
        partImage.color = c;
    }

    public void shot(float speed, int lagTime)
    {
        if (!ready)
        {
            return;
        }

        StartCoroutine(shotUpdate(speed, lagTime));
    }

    IEnumerator shotUpdate(float speed, int lagTime)
    {
        int cnt = 0;

        while (cnt < lagTime)
        {
            cnt++;
            yield return null;
        }

        // Position is updated before R grows. With speed 20 and node radius 210, R reaches 700
        // after 35 frames and then the fade begins.
        while (rouletteNode.getR() + R < 900.0f)
        {
            updatePosition();
            R += speed;
            yield return null;
        }

        Color c = partImage.color;
        while (c.a > 0.0f)
        {
            partImage.color = c;
            c.a -= 0.05f;
            yield return null;
        }
        c.a = 0.0f;
        partImage.color = c;

        yield return null;
    }

    public void updatePosition()
    {
        float r = rouletteNode.getR() + R;
        buf.Set(Mathf.Cos(rect * Mathf.Deg2Rad) * r, Mathf.Sin(rect * Mathf.Deg2Rad) * r);
        transform.localPosition = buf;
        buf.Set(r / 250.0f, r / 250.0f);
        transform.localScale = buf;
    }

    public void setReady(bool w)
    {
        ready = w;
        // Ready parts turn translucent white until they are colored; unready ones become fully
        // transparent.
        partImage.color = ((ready) ? new Color(1.0f, 1.0f, 1.0f, 0.8f) : new Color(1.0f, 1.0f, 1.0f, 0.0f));
    }
}
