/*
 * Singleton that loads background prefabs from Resources, caches them by TYPE, and swaps the
 * active BackGroundNode through a coroutine. A new node is instantiated above the old one and
 * plays its opening mask. When that finishes, the old node fades out and destroys itself, and only
 * then does the caller's callback run. The manager also holds the fade material and the centre
 * line; BackGroundNode uses both during transitions and calls setCenterLine on every frame of its
 * reveal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vectrosity;
using UnityEngine.UI;

/// <summary>
/// シングルトンで作成した背景画像を管理するクラス
/// やっていることは背景生成と削除のみ。背景の制御などは背景そのもの。
/// </summary>
public class BackGroundManager : MonoBehaviour
{
    // シングルトンをここで記述
    public static BackGroundManager Instance { get; set; }

    // 背景の番号
    public enum TYPE
    {
        Default = 0,
        Rain,
        Sky,
        Sakura,
        Forest,
        Sea,
        Snow,
        Moon,
        Fire,
        StarNight,
        BlackOut,
        WhiteOut,
    };

    /// <summary>
    /// 現在意図していない背景が表示されている場合はここにアクセスするとドツボ
    /// </summary>
    public TYPE nowBack { get; set; }

    [SerializeField]
    private Transform backHolder;

    [SerializeField]
    private Material fadeMaterial;                              // 切り替わるときに背景の中心に向かって切り替わるShaderFade用

    [SerializeField]
    private VectorObject2D centerLine;                          // 上記シェーダが外側に行くと黒くなっていくのを防ぐためのVetrosity使ってるライン。

    private Vector3 bufScale;
    private Vector2 buf;

    private Dictionary<TYPE, GameObject> backList = new Dictionary<TYPE, GameObject>();     //! 背景リソースデータ保持

    private BackGroundNode backGroundObj;                       //! アクティブな背景

    private GameObject resourceRequest;                         //! リソースからリクエストした新しい背景

    private IEnumerator call;                                   //! 背景切り替えコルーチンを事前に保持しておく用

    private bool changing = false;                              //! 背景切り替えコルーチンを走らせているときはTrue

    void Awake()
    {
        // Instance is assigned in Awake, so other scripts can only use it from Start onward.
        Instance = this;

        nowBack = TYPE.Default;
    }

    void Start()
    {
        // BackGroundNode.endRun sets _Range to 1 on this material, so it is reset here at startup.
        fadeMaterial.SetFloat("_Range", 0);
    }

    public BackGroundNode getNode
    {
        get{
            return backGroundObj;
        }
    }

    public void changeBack(TYPE in_type)
    {
        changeBack(null, 1.0f, in_type);
    }

    /// <summary>
    /// ソースの並びを見て分かる通り、本来は機能をどんどん追加したい背景画像だが、
    /// 中途半端に作ったために背景画像作るのもきつい。
    /// ここは後の機能に任せるとして、今は機能の切り替えで仮組してくれ。
    /// </summary>
    public void changeBack(UnityEngine.Events.UnityAction in_call,float speed,TYPE in_type)
    {
        // A request for Default, a request made while a change is running, or a request for the
        // background already shown does not switch anything, and its callback runs at once. A
        // request that arrives during a change is dropped, not queued.
        if (in_type == TYPE.Default 
            || changing
            || nowBack == in_type)
        {
            // If the same type is requested again, particle alpha is restored to full on the
            // current node.
            if (nowBack == in_type && backGroundObj != null)
            {
                backGroundObj.setParticleAlpha(1.0f);
            }

            if (in_call != null)
            {
                in_call();
            }

            return;
        }

        // Stops a switch that is still waiting for its first frame, so only the latest request
        // gets through.
        if (call != null)
        {
            StopCoroutine(call);
        }

        // nowBack is updated before the coroutine starts, so a second request for the same type in
        // the same frame is treated as a repeat.
        nowBack = in_type;

        call = backGroundUpdate(in_call, speed, in_type);

        StartCoroutine(call);
    }

    private IEnumerator backGroundUpdate(UnityEngine.Events.UnityAction in_call, float speed, TYPE in_type)
    {
        // Waits one frame before marking the switch as running.
        yield return null;

        changing = true;

        Color befourColor = Color.black;

        if (backGroundObj != null)
        {
            befourColor = backGroundObj.getColor();
        }

        resourceRequest = loadBack(in_type);

        // Keeps the outgoing node so the start callback can end it once the new node has finished
        // revealing.
        var willDestroy = backGroundObj;

        if (willDestroy != null)
        {
            // The outgoing node is sorted at -2 and the incoming node at -1, so the new background
            // draws over the old one during the reveal.
            willDestroy.getCanvas().sortingOrder = -2;
        }

        if (resourceRequest != null)
        {
            backGroundObj = Instantiate(resourceRequest).GetComponent<BackGroundNode>();

            backGroundObj.transform.SetParent(backHolder, false);

            backGroundObj.getCanvas().sortingOrder = -1;

            // The order is: the new node finishes start, then the old node's end(speed) runs, then
            // the caller's callback. With no previous node, the callback runs directly after
            // start.
            backGroundObj.start(delegate
            {

                if (willDestroy != null)
                {
                    willDestroy.end(speed, delegate
                    {
                        if (in_call != null)
                            in_call();
                    });
                }
                else
                {
                    if (in_call != null)
                        in_call();
                }
            });
        }
        else
        {
            // If the prefab could not be loaded, the current node stays as it is, but the callback
            // still runs.
            if (in_call != null)
                in_call();
        }

        // changing is cleared as soon as the reveal has been started, not when the animation ends.
        changing = false;

        call = null;
    }

    public void worldUpdate(UnityEngine.Events.UnityAction call, float speed, WorldObject.World w)
    {
        TYPE type = TYPE.Default;

        // Maps each world to its background. Black and RoadToEnd both use StarNight, and any other
        // world falls back to Sky.
        switch (w)
        {
            case WorldObject.World.Center:
                type = TYPE.Sky;
                break;
            case WorldObject.World.Green:
                type = TYPE.Forest;
                break;
            case WorldObject.World.Sky:
                type = TYPE.Rain;
                break;
            case WorldObject.World.Blue:
                type = TYPE.Sea;
                break;
            case WorldObject.World.Yellow:
                type = TYPE.Moon;
                break;
            case WorldObject.World.Red:
                type = TYPE.Fire;
                break;
            case WorldObject.World.Purple:
                type = TYPE.Sakura;
                break;
            case WorldObject.World.Black:
                type = TYPE.StarNight;
                break;
            case WorldObject.World.RoadToEnd:
                type = TYPE.StarNight;
                break;
            default:
                type = TYPE.Sky;
                break;
        }

        changeBack(call, speed, type);
    }

   public GameObject loadBack(TYPE t)
    {
        // Loads from "back_ground/" plus the enum name, for example "back_ground/Forest". A null
        // result is cached too, so a failed load is not tried again.
        if (!backList.ContainsKey(t))
        {
            GameObject resource = null;

            resource = Resources.Load("back_ground/" + t.ToString()) as GameObject;

            backList.Add(t, resource);
        }

        return backList[t];
    }

    public Material getFadeMaterial()
    {
        return fadeMaterial;
    }

    public VectorObject2D getCenterLine()
    {
        return centerLine;
    }

    /// <summary>
    /// ここをコルーチンにすると何故かバグるのでShaderSampleのコードからちょっと変えて起用してますわ
    /// </summary>
    /// <param name="size"></param>
    public void setCenterLine(float size)
    {
        // The line's points never come closer than 50. For smaller sizes the transform is scaled
        // down instead: a size of 25 gives a scale of 0.5 with points at ±50, which appears as
        // ±25.
        if (size < 50)
        {
            bufScale.Set(size / 50.0f, size / 50.0f, 1.0f);
            centerLine.transform.localScale = bufScale;

            size = 50;
        }
        else
        {
            bufScale.Set(1, 1, 1.0f);
            centerLine.transform.localScale = bufScale;
        }

        // Writes five points tracing a diamond with tips at ±size and closing back on the first
        // point, so points2 must hold at least five entries.
        buf.Set(size, 0);
        centerLine.vectorLine.points2[0] = buf;
        buf.Set(0, size);
        centerLine.vectorLine.points2[1] = buf;
        buf.Set(-size, 0);
        centerLine.vectorLine.points2[2] = buf;
        buf.Set(0, -size);
        centerLine.vectorLine.points2[3] = buf;
        buf.Set(size, 0);
        centerLine.vectorLine.points2[4] = buf;

        centerLine.vectorLine.Draw();
    }
}
