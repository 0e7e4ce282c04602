/*
 * Draws a laser beam that acts as a colored enemy and has a scrolling texture. Start spawns the
 * beam prefab as a child and caches its parts. Child index 1 is the focus point and index 2 is a
 * movable dummy marker. Start also registers a pause handler and gives the beam's EnemyBase its
 * color. When useRayCast is set, each frame casts toward the Earth layer and cuts the width at the
 * hit. setWidth keeps the collider, the RectTransform and the texture tiling at the same width.
 */
using UnityEngine;
using UnityEngine.UI;
public class GimicLaser : MonoBehaviour
{
    [SerializeField]
    private bool useRayCast;
    [SerializeField]
    private PlayerUpdate.UNIT_COLOR unitColor = PlayerUpdate.UNIT_COLOR.BLACK;

    //キャッシュ
    private Transform forcusPoint;
    private Animator anime;
    private Transform dummy;
    private EnemyBase enemyBody;
    private BoxCollider2D coll;
    private RectTransform thisObj;
    private RawImage rawImage;
    Rect UV = new Rect(0, 0, 1, 1);


    private float defaultWidth;
    private int layerMask;
    private bool pointing;
    private Vector2 buf = Vector2.zero;
    // Start is called before the first frame update
    void Start()
    {
        thisObj = GetComponent<RectTransform>();
        defaultWidth = thisObj.sizeDelta.x;

        //子オブジェクトの生成
        GameObject tempLaser = PrefabCacheManager.Instance.getGimic(PrefabCacheManager.Gimic.Laser);
        GameObject laser = Instantiate(tempLaser);
        laser.transform.SetParent(transform, false);
        laser.transform.localPosition = Vector2.zero;

        //各コンポーネントの取得
        coll = laser.transform.GetComponent<BoxCollider2D>();
        enemyBody = laser.transform.GetComponent<EnemyBase>();
        forcusPoint = laser.transform.GetChild(1);
        anime = laser.transform.GetComponent<Animator>();
        dummy = laser.transform.GetChild(2);
        setWidth(defaultWidth);

        rawImage = laser.transform.GetComponent<RawImage>();

        //ポーズ予約
        PauseManager.Instance.add(inPause);

        // Bit mask with only the Earth layer set, so the raycast ignores every other layer.
        layerMask = (1 << LayerMask.NameToLayer("Earth"));

        //色更新
        updateColor(unitColor);
    }

    // Update is called once per frame
    void Update()
    {
        //レイキャスト更新
        if (useRayCast)
        {
            updateRayCast();
        }

        //画像の更新
        UV.x += 0.1f;
        // The texture scrolls 0.1 per frame with no time scaling and wraps into 0..1. For example,
        // 0.95 becomes 1.05 and then 0.05.
        if (UV.x > 1.0f)
        {
            UV.x -= 1;
        }
        rawImage.uvRect = UV;


    }


    //レイキャストで壁を判定
    //衝突位置まで幅を短くする
    private void updateRayCast()
    {
        //衝突している物を取得
        buf.Set(defaultWidth, 0);
        // The dummy is reset to the full-width end each frame, so the ray points along the beam.
        // Its length is the focus point's distance from the origin.
        dummy.transform.localPosition = buf;
        var dist = Vector2.Distance(forcusPoint.transform.position, transform.position);
        RaycastHit2D hit = Physics2D.Raycast(transform.position,
            (dummy.transform.position - transform.position), dist, layerMask);

        //衝突していたら揺れアニメーションを再生
        if (hit.distance > 0)
        {
            // A hit moves the dummy onto the contact point. The new width is the dummy's local
            // distance from the origin, so the beam stops at the wall.
            dummy.transform.position = hit.point;
            if (!pointing)
            {
                // pointing keeps SetBool calls to the frames where the hit state changes.
                pointing = true;
                anime.SetBool("point", true);
            }
            setWidth(Vector2.Distance(Vector2.zero, dummy.transform.localPosition));

            return;
        }
        else
        {
            if (pointing)
            {
                pointing = false;
                anime.SetBool("point", false);
            }
        }

        setWidth(defaultWidth);
    }

    //色更新
    private void updateColor(PlayerUpdate.UNIT_COLOR pr)
    {
        enemyBody.setUnitColor(pr);
        // Black beams use EnemyBase.DefaultBlack for display. Other colors use the player's
        // palette.
        rawImage.color = (pr == PlayerUpdate.UNIT_COLOR.BLACK) ? enemyBody.DefaultBlack : PlayerBody.getUnitColor(pr);
    }

    //横幅の設定
    private void setWidth(float width)
    {
        // The collider is offset by half the width so it starts at the pivot. The collider is 10
        // tall and the image 24 tall. UV.width is width/32, so a width of 320 tiles the texture 10
        // times.
        buf.Set(width / 2, 0);
        coll.offset = buf;
        buf.Set(width, 10);
        coll.size = buf;
        buf.Set(width, 24);
        thisObj.sizeDelta = buf;

        UV.width = (width / 32);
    }
    private void inPause(bool isPause)
    {
        // Pausing disables the component, which stops both the raycast and the scrolling.
        enabled = !isPause;
    }
}
