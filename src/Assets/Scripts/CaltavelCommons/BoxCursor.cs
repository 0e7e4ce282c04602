/*
 * Moves and resizes a cursor image so that it frames a target RectTransform, with an ease-out
 * slide, and runs a callback after an optional alpha flicker. setForcus records the start and end
 * position and size, and Update then blends between them. The progress value cnt runs from 1 at
 * the start down to 0 on arrival.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class BoxCursor : MonoBehaviour {

    //カーソルの対象
    [SerializeField]
    private Image cursorImage;

    //値
    float cnt = 0.0f;
    private Vector2 cntPos = Vector2.zero;      //むこうの位置
    private Vector2 cntSize = Vector2.zero;		//向こうのサイズ

    private Vector2 fromPos = Vector2.zero;            //移動前
    private Vector2 reachPos = Vector2.zero;           //移動後

    private Vector2 fromSize = Vector2.zero;           //移動前
    private Vector2 reachSize = Vector2.zero;          //移動後

    float speed = 1f;

    void Update()
    {
        if (cnt > 0)
        {
            // With speed 4, each frame keeps three quarters of cnt (1, 0.75, 0.5625, …). It needs
            // about 17 frames to fall below 0.01 and snap to 0.
            cnt -= cnt / speed;

            if(cnt < 0.01f)
            {
                cnt = 0;
            }

            // The arguments are reversed, so t = cnt means 1 gives the start point and 0 gives the
            // target.
            this.transform.position = Vector2.Lerp(reachPos, fromPos, cnt);
            cursorImage.rectTransform.sizeDelta = Vector2.Lerp(reachSize, fromSize, cnt);
        }
    }

    public void wait()
    {
        cursorImage.rectTransform.sizeDelta = Vector2.zero;
    }

    public void setForcus(RectTransform rect)
    {
        setForcus(rect, true);
    }

    //目標の位置と大きさを入力
    public void setForcus(RectTransform rect, bool anime)
    {
        fromPos = this.transform.position;
        fromSize = cursorImage.rectTransform.sizeDelta;
        reachPos = rect.position;
        reachSize = rect.sizeDelta;
        // Pads the target by 10 on each axis so that the cursor frame surrounds the target rect.
        reachSize.x += 10f;
        reachSize.y += 10f;
        if (anime)
        {
            cnt = 1f;
            speed = 4;
        }
        else
        {
            cnt = 0f;
            // Lerp with t = 0 returns reachPos, so the cursor jumps straight to the target.
            this.transform.position = Vector2.Lerp(reachPos, fromPos, 0f);
            cursorImage.rectTransform.sizeDelta = Vector2.Lerp(reachSize, fromSize, 0f);
        }
    }

    public void decide(UnityAction act)
    {
        // Both decide and deadEnd pass a count of 0. No flicker frames run, and act is called
        // during StartCoroutine itself, before the first yield.
        StartCoroutine(decideCr(act, 0));
    }

    public void deadEnd(UnityAction act)
    {
        StartCoroutine(decideCr(act, 0));
    }

    private IEnumerator decideCr(UnityAction act,int count)
    {
        int cnt = 0;
        Color c = cursorImage.color;
        float defAlpha = c.a;
        while(cnt < count)
        {
            cnt++;
            // Switches alpha every 6 frames between the default and the default plus 0.05.
            c.a = cnt % 12 < 6 ? defAlpha : defAlpha + 0.05f;
            cursorImage.color = c;
            yield return null;
        }
        c.a = defAlpha;
        cursorImage.color = c;

        if (act != null) { act(); }
    }

    public Image getImage()
    {
        return cursorImage;
    }
}
