/*
 * Base component for a background prefab, driven by BackGroundManager. start reveals the
 * background by growing a square mask from 0 to 500 while the manager's centre line follows its
 * edge, then disables the mask and the line and invokes the callback. end fades the particle
 * renderer's alpha to zero on the fade material, sets its _Range, invokes the callback and
 * destroys the object. setParticleAlpha is also called by the manager to restore full alpha.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;
using UnityEngine.UI;

/// <summary>
/// ゲーム上に出てくる背景での基本クラス.ここを継承してゲーム上に生成する
/// </summary>
public class BackGroundNode : MonoBehaviour
{
    [SerializeField]
    private Canvas canvas;

    [SerializeField]
    private Image backImage;

    [SerializeField]
    private CanvasGroup canvasGroup;

    [SerializeField]
    private Renderer rend;
    
    /// <summary>
    /// Returned by getColor for the manager to read.
    /// </summary>
    [SerializeField]
    private Color backColor = Color.black;

    /// <summary>
    /// ライトや演出エフェクトがマテリアルがエフェクト用の場合はtrueにする
    /// </summary>
    [SerializeField]
    private bool addtiveMaterial = true;

    /// <summary>
    /// パーティクルを管理しているレンダラを返してください。
    /// </summary>
    /// <returns></returns>
    public Renderer Particle
    {
        get
        {
            return rend;
        }
    }

    public void start(UnityEngine.Events.UnityAction call)
    {
        StartCoroutine(startRun(call));
    }

    private IEnumerator startRun(UnityEngine.Events.UnityAction call)
    {
        RectTransform rectTransform = transform.GetComponent<RectTransform>();
        VectorObject2D line         = BackGroundManager.Instance.getCenterLine();
        Image thisImage             = transform.GetComponent<Image>();
        Mask thisMask               = transform.GetComponent<Mask>();

        // Canvasのシーン描画やUIの座標設定が、このコルーチンを走らせた直後だと反映されない
        // なので1フレ待つ
        yield return null;

        // 初期サイズだけ0に設定し、一遍シェーダに影響を与えないためのスケール値を格納する
        float defaultSize = 0.0f;
        // The reveal starts from zero size, and the centre line is set to match before the line is
        // enabled.
        Vector2 size = Vector2.one * defaultSize;

        // 画像のサイズ[v1.1]
        rectTransform.sizeDelta = size;

        // 上で格納したスケール値でシェーダの外側の黒を補完
        BackGroundManager.Instance.setCenterLine(defaultSize / 2);

        // Vectrosityのスイッチオン
        line.enabled = true;

        // 1フレ待って初期のマスク領域を描画させる
        yield return null;



        // マスク開幕
        float cnt = 0.01f;
        // cnt grows by a tenth of itself each frame (0.01, 0.011, 0.0121 and so on), so reaching
        // 0.99 takes about 48 frames. The reveal starts slowly and speeds up.
        while (cnt < 1.0f)
        {
            cnt += (cnt / 10.0f);

            if (cnt >= 0.99f)
            {
                // Snapping to 1 makes the final size exactly 500 and ends the loop.
                cnt = 1.0f;
            }

            // 画像のスケールを設定[v1.1]
            size.x = defaultSize + (cnt * 500);
            // The mask is kept square, and the centre line gets half its width so it sits on the
            // edge.
            size.y = size.x;
            rectTransform.sizeDelta = size;

            // 画像スケールと一緒にシェーダも設定[v1.2]
            BackGroundManager.Instance.setCenterLine(size.x / 2);

            yield return null;
        }

        // ここで背景の描画終わり、この後は背景のパーティクル処理

        thisImage.enabled           = false;
        // Once fully grown, the image and mask are turned off so the whole background shows. The
        // shared centre line is hidden again.
        thisMask.enabled            = false;

        line.enabled                = false;

        if (call != null)
            call();
    }

    public void end(float speed, UnityEngine.Events.UnityAction act)
    {
        StartCoroutine(endRun(false, speed, act));
    }

    private IEnumerator endRun(bool start, float speed, UnityEngine.Events.UnityAction act)
    {
        speed = 0.1f;

        // Alpha defaults to 1 when there is no renderer. Otherwise the current alpha is read so
        // the fade starts from wherever it is now.
        float alp = 1;

        if (rend != null)
        {
            if (addtiveMaterial)
            {
                alp = rend.material.GetColor("_TintColor").a;
            }
            else
            {
                alp = rend.material.color.a;
            }
        }

        // end passes start=false, so the fade runs from the current alpha down to 0. A true value
        // would fade in and keep the object.
        float from = start ? 0.0f : alp;
        float to = start ? alp : 0.0f;

        float cnt = 0.0f;

        backImage.material = BackGroundManager.Instance.getFadeMaterial();

        while (cnt < 1.0f)
        {
            // The fade advances 0.1 per frame, so it takes about ten frames. The clamp makes the
            // last Lerp land exactly on the target value.
            cnt += 0.1f;

            if(cnt > 1.0f)
            {
                cnt = 1.0f;
            }

            setParticleAlpha(Mathf.Lerp(from, to, cnt));
            yield return null;
        }

        backImage.enabled       = false;

        // _Range is set to 1 on the material assigned above. BackGroundManager.Start resets it to
        // 0.
        backImage.material.SetFloat("_Range", 1.0f);

        if (act != null)
            act();

        // The node is destroyed only after fading out, and after the callback has already run.
        if(!start)
            Destroy(gameObject);
    }

    /// <summary>
    /// Does nothing without a renderer. RGB is always set to white, so only alpha carries over.
    /// </summary>
    public void setParticleAlpha(float v)
    {
        if (rend == null)
        {
            return;
        }

        if (addtiveMaterial)
            rend.material.SetColor("_TintColor", new Color(1, 1, 1, v));
        else
            rend.material.color = new Color(1, 1, 1, v);
    }

    public Color getColor()
    {
        return backColor;
    }

    public Canvas getCanvas()
    {
        return canvas;
    }
}
