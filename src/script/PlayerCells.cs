/*
 * Drives a shot that moves along terrain polygons through the LineRunner base. fire places it on
 * the given polygon at angle rect, colours it like the player and starts a five-second lifetime.
 * Update then moves it outward while FLYING, and when its trigger touches a different Earth-layer
 * PolygonTable it switches to RIDING and runs along that surface. It destroys itself when the
 * lifetime runs out or, while riding, when its colour stops passing unitColorHitCheck against the
 * surface, and the trail made in fire is destroyed with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerCells : LineRunner
{

    private enum State
    {
        WAITING,
        FLYING,
        RIDING

    }

    [SerializeField]
    private Image mainImage;

    [SerializeField]
    private Collider2D coll;

    private State state;
    private float limitCnt;
    private PlayerUpdate.UNIT_COLOR unitColor;
    private PlayerTrajectory lineEffect;
    
    void Awake()
    {
        // The callback can outlive this object, and a destroyed Unity object compares equal to
        // null, so the check skips it.
        PauseManager.Instance.add(inPause =>
        {
            if (this != null)
            {
                enabled = !inPause;
            }
        });

        mainImage.enabled = false;
        coll.enabled = false;
    }

    public void fire(PolygonTable in_circle, float rect)
    {
        // The state never returns to WAITING and exit destroys the object, so each instance fires
        // once.
        if (state != State.WAITING) { return; }

        setRideObj(in_circle);

        // Maps the angle in degrees to a vertex position, so VertexMax 120 and rect 90 give x =
        // 30, while y = 0 starts the shot on the surface.
        circlePos.Set(rideObj.VertexMax * (rect / 360), 0);
        transform.localPosition = this.getLinePos(false);

        transform.eulerAngles = new Vector3(0, 0, rect);

        setColor( PlayerUpdate.Instance.unitColor );
        mainImage.enabled = true;
        coll.enabled = true;
        // Lifetime in seconds, counted down by Time.deltaTime in limitUpdate.
        limitCnt = 5;

        state = State.FLYING;

        lineEffect = LineParticleManager.Instance.input(transform);
    }

    void Update()
    {
        switch (state)
        {

            case State.WAITING:
                break;

            case State.FLYING:
                updateFlying();
                break;

            case State.RIDING:
                updateRiding();
                break;
        }

        if (state != State.WAITING)
        {
            //プレイヤー側の色が変わったならすかさずこちらも着色
            if (PlayerUpdate.Instance.unitColor != unitColor)
            {
                setColor( PlayerUpdate.Instance.unitColor );
            }
        }

    }

    private void updateFlying()
    {
        // Moves 25 units outward per frame, so the speed depends on frame rate.
        circlePos.y += 25;
        transform.localPosition = this.getLinePos(true);

        limitUpdate();
    }

    private void updateRiding()
    {
        moveCircleX(20);
        transform.localPosition = this.getLinePos(false);

        // Leaves as soon as the player's colour change makes it incompatible with the ridden
        // surface.
        if (PlayerUpdate.unitColorHitCheck(unitColor, rideObj.unitColor) == false)
        {
            exit();
        }            

        limitUpdate();
    }

    /// <summary>
    /// 生存時間に関わる更新
    /// </summary>
    private void limitUpdate()
    {
        limitCnt -= Time.deltaTime;

        if (limitCnt < 0)
        {
            exit();
        }
    }

    /// <summary>
    /// 消える前の終了プログラム
    /// </summary>
    private void exit()
    {
        coll.enabled = false;
        mainImage.enabled = false;
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        if (lineEffect != null)
        {
            Destroy(lineEffect.gameObject);
        }
    }

    /// <summary>
    /// 自分を着色する
    /// </summary>
    /// <param name="u"></param>
    private void setColor(PlayerUpdate.UNIT_COLOR u)
    {
        unitColor = u;
        mainImage.color = PlayerBody.getUnitColor(u);
    }

    void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.layer == LayerMask.NameToLayer("Earth"))
        {
            PolygonTable ride = other.transform.GetComponent<PolygonTable>();


            //まだ乗っているモノと違うとき
            if (ride != null && rideObj != ride)
            {

                this.setRideObj(ride);
                state = State.RIDING;

            }
        }

    }
}
