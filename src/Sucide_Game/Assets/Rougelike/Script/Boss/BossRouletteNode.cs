/*
 * One ring of the roulette. Start gives each RouletteParts a link back here and its slot angle,
 * 360/n times its index. A reload marks parts ready, then reloadCrou pulls every part back onto
 * the ring and fades the ring in while its radius grows from 50 to 150 + 30·stage. It then holds
 * for 10 frames and fires the optional callback. baseR is the shared radius to which each part
 * adds its own outward offset R.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class BossRouletteNode : MonoBehaviour
{
    [SerializeField]
    private RouletteParts[] parts;
    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private float baseR;

    void Start()
    {
        int rect = 0;
        foreach (RouletteParts part in parts)
        {
            part.rouletteNode = this;
            part.rect = (360.0f / parts.Length) * rect;
            rect++;
        }
    }

    public void relord(int stage, UnityAction in_call)
    {
        for (int i = 0; i < parts.Length; ++i)
        {
            parts[i].setReady(true);
        }

        StartCoroutine(reloadCrou(stage , in_call));
    }

    /// <summary>
    /// All parts become ready first, and then only the listed IDs are cleared. An ID outside the
    /// parts array throws.
    /// </summary>
    public void reloadPart(int stage, int[] IDs, UnityAction in_call)
    {
        for (int i = 0; i < parts.Length; ++i)
        {
            parts[i].setReady(true);
        }

        for (int i = 0; i < IDs.Length; ++i)
        {
            parts[IDs[i]].setReady(false);
        }

        StartCoroutine(reloadCrou(stage, in_call));
    }

    IEnumerator reloadCrou(int stage, UnityAction in_call)
    {
        canvasGroup.alpha = 0.0f;
        // Each part's offset is reset and it is placed at radius 80 for this frame. The loop below
        // then moves it onto the growing ring.
        baseR = 80.0f;

        foreach (RouletteParts part in parts)
        {
            part.R = 0.0f;
            part.updatePosition();
        }

        // Target radius; for example, stage 2 grows the ring to 210.
        float toR = 150.0f + stage * 30;

        float cnt = 0.0f;
        // Runs about 20 frames at 0.05 per frame. The step after the loop sets the exact end
        // radius and full alpha.
        while (cnt < 1.0f)
        {
            baseR = Mathf.Lerp(50.0f, toR, cnt);
            canvasGroup.alpha = cnt;
            partsAlignment();

            cnt += 0.05f;
            yield return null;
        }

        cnt = 1.0f;
        baseR = Mathf.Lerp(50.0f, toR, cnt);
        canvasGroup.alpha = cnt;
        partsAlignment();

        int wait = 10;
        while (wait > 0)
        {
            wait--;
            yield return null;
        }

        if (in_call != null)
        {
            in_call.Invoke();
        }
    }

    /// <summary>
    /// Places part i at angle 360/n·i and distance baseR + R. Rotating by angle − 90° points the
    /// part's local up axis away from the centre. Scale is distance / 250, so a part at radius 250
    /// has scale 1.
    /// </summary>
    void partsAlignment()
    {
        for (int i = 0; i < parts.Length; i++)
        {
            float r = baseR + parts[i].R;
            float angle = (360.0f / parts.Length) * i;
            parts[i].transform.localEulerAngles = new Vector3(0.0f, 0.0f, angle - 90.0f);
            parts[i].transform.localPosition = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad) * r, Mathf.Sin(angle * Mathf.Deg2Rad) * r);
            parts[i].transform.localScale = new Vector2(r / 250.0f, r / 250.0f);
        }
    }

    public float getR()
    {
        return baseR;
    }
    public RouletteParts[] getParts()
    {
        return parts;
    }
}
