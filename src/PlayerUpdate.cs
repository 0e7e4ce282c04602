/*
 * Drives the player along the ground object it rides. In NORMAL state each frame reads input
 * through PlayerController, advances along the ground, applies jump gravity to the height in
 * circlePos.y and turns the body toward its motion; STAND skips the walking step. Standing on
 * ground or touching an enemy whose color fails unitColorHitCheck kills the player, and a
 * coroutine then brings it back at CheckPoint with its direction, color and camera restored.
 * Pausing parks the state in STOP and restores NORMAL or STAND afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerUpdate : LineRunner
{
    public enum STATE
    {
        NORMAL,
        WALKTO,
        STAND,
        STOP,
        DEATH,
    }
    public STATE State {get;set;}
    
    public enum MUKI
    {
        STAND,
        UP,
        DOWN,
        LEFT,
        RIGHT,
    }

    public enum UNIT_COLOR
    {
        WHITE,
        COLOR_A,
        COLOR_B,
        RED,
        YELLOW,
        GREEN,
        SKY,
        BLUE,
        PURPLE,
        BLACK
    }

    /// <summary>
    /// Two jumps before landing. Walking off the ground counts as the first.
    /// </summary>
    const int JUMP_MAX = 2;

    PlayerController controller;

    [SerializeField]
    PlayerBody m_playerBody;

    [SerializeField]
    SoundLibrary sound;

    [SerializeField]
    PlayerTrajectory zank;

    Collider2D thisCollider;

    /// <summary>
    /// While above zero, actionNormal only counts it down and skips the whole step.
    /// </summary>
    int hitStop;

    public PlayerTrajectory Zank { get { return zank; } }

    //向き
    MUKI muki;

    /*移動関係*/
    public UNIT_COLOR unitColor { get; set; }
    //移動量
    Vector2 v;
    /// <summary>
    /// Set from the touch slider or the Vertical axis. moveWalk eases v.x toward half of it.
    /// </summary>
    public float speedMax { get; set; } //0f to 1.0
    Vector2 nowPos = Vector2.zero;
    /// <summary>
    /// World position at the end of the last moveEnd. It gives the facing angle and, while
    /// airborne, the position restored before the center update.
    /// </summary>
    Vector2 backPos = Vector3.zero;
    Vector3 angle = Vector3.zero;

    public MUKI Muki
    {
        get
        {
            return muki;
        }
        set
        {
            // LEFT makes speedBooster negative so the same v.x walks the other way. Any other
            // value makes it positive.
            speedBooster = Mathf.Abs(speedBooster) * (value != MUKI.LEFT ? 1 : -1);

            muki = value;
        }
    }

    public static PlayerUpdate Instance
    {
        get; set;
    }

    public PlayerController playerController
    {
        get
        {
            return controller;
        }
    }

    public GimicCheckPoint CheckPoint { get; set; }
    public int JumpCnt { get; set; }
    public bool upShot { get; set; } //ボタンを押しながら上昇しているかどうか

    IEnumerator nowAction;

    STATE resumeState;

    /// <summary>
    /// Walking distance per unit of v.x. Only its sign is changed, by the Muki setter.
    /// </summary>
    float speedBooster = 25.0f;

    //スピード
    public Vector2 V
    {
        get
        {
            return v;
        }

        set
        {
            v = value;
        }
    }

    public PlayerBody playerBody
    {
        get
        {
            return m_playerBody;
        }
    }

    public bool bButton { get; set; }

    void Awake()
    {
        // Muki goes through the property, so speedBooster gets its sign here. State starts as
        // STOP, so nothing moves until NORMAL or STAND is set.
        Instance = this;
        walkSpeed = 1;

        JumpCnt = 0;
        speedMax = 0;
        v.x = 0;

        upShot = false;

        unitColor = UNIT_COLOR.COLOR_A;

        Muki = MUKI.RIGHT;
        State = STATE.STOP;
    }
    
    void Start()
    {
        controller = GetComponent<PlayerController>();
        thisCollider = transform.GetComponent<Collider2D>();

        // init installs the hook that move calls, so it must run before the first NORMAL or STAND
        // frame.
        controller.init();
        
        if (CheckPoint != null)
        {
            CheckPoint.saveRecter = Muki;
        }

        // zank is replaced by a fresh trajectory bound to this transform. updateColor below uses
        // it, so this order matters.
        zank = LineParticleManager.Instance.input(transform);

        updateColor();

        PauseManager.Instance.addSingle(inPause);
    }

    void Update()
    {
        switch (State)
        {
            case STATE.NORMAL:
                actionNormal();
                break;

            case STATE.STAND:
                actionStand();
                break;
            case STATE.WALKTO:
                break;
            default:
                break;
        }


    }

    void actionNormal()
    {
        if (hitStop > 0)
        {
            hitStop--;
            return;
        }

        // Input is read first, so speed and jumps set this frame take effect in moveWalk and
        // gravity before moveEnd places the body.
        controller.move();
        
        moveWalk();

        gravity();

        moveEnd();
        
    }
    void actionStand()
    {
        controller.move();

        gravity();

        moveEnd();

    }

    void moveWalk()
    {

        // While airborne, the transform is put back to last frame's world position before
        // centerPosUpdate.
        if (JumpCnt > 0)
        {
            transform.position = backPos;
            centerPosUpdate();
        }

        if (JumpCnt <= 0)
        {
            // Airborne walking is halved. Example: v.x 0.4, speedBooster 25 and walkSpeed 1 give a
            // step of 10 on ground and 5 in the air.
            moveCircleX(v.x * speedBooster * walkSpeed);
        }
        else
        {
            moveCircleX(v.x * speedBooster * walkSpeed * (0.5f));
        }

        // Holding B with speedMax of at least 0.8 raises v.x by 0.02 per frame up to 1.0, taking
        // 50 frames from 0 to full.
        if (bButton && speedMax >= 0.8f)
        {
            v.x += 0.02f;
            if (v.x >= 1.0f)
            {
                v.x = 1.0f;
            }
        }
        else
        {
            // Otherwise v.x eases toward speedMax/2 by a twentieth of the gap each frame and is
            // floored at 0. Example: v.x 1.0 with speedMax 1 becomes 0.975. A negative v.x is left
            // as it is.
            if (v.x >= 0)
            {
                v.x -= (v.x - (speedMax / 2.0f)) / 20.0f;

                if(v.x < 0)
                {
                    v.x = 0;
                }
            }
        }

        
    }

    public void jump(float power)
    {
        // A third jump is refused. On NOT_JUMP ground the sound still plays, but no jump happens
        // and JumpCnt stays the same.
        if(JumpCnt >= JUMP_MAX)
        {
            return;
        }
        if(JumpCnt > 0)
        {
            playerBody.animePlay(PlayerBody.AnimeType.player_jump);
        }

        SoundManager.Instance.play(JumpCnt > 0 ? SoundLibrary.SE.jumpBody : SoundLibrary.SE.jumpCircle);
        
        if (rideObj.cType == LineEarthBase.CircleType.NOT_JUMP)
        {
            return;
        }

        // Each jump already made lowers the power by 0.8. With power 16.7 the first jump gets 16.7
        // and the second 15.9.
        v.y = power - (JumpCnt * 0.8f);
        baseJump();
        JumpCnt++;

        GameObject bubble = ParticleManager.Instance.play(ParticleManager.ParticleType.Player_Jump_2, transform.position);
        bubble.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = PlayerBody.getUnitColor(unitColor);

    }

    public void JumpCancel()
    {
        // Halves upward speed only. A falling player is unaffected.
        if (v.y >= 0)
        {
            v.y = v.y / 2;
        }
        
    }

    void gravity()
    {
        if(JumpCnt > 0)
        {
            // Fall speed grows by 0.8 times the ground's Gravity each frame, capped at -7. With
            // Gravity 1, a 16.7 jump rises for 20 frames.
            v.y -= 0.8f * rideObj.Gravity;
            if(v.y <= -7)
            {
                v.y = -7;
            }

            circlePos.y += v.y;

            // Landing is checked only while descending. On NOT_JUMP ground, touching down kills
            // the player instead of calling earthed.
            if(v.y < 0  &&  circlePos.y <= 0)
            {
                if (rideObj.cType == LineEarthBase.CircleType.NOT_JUMP)
                {
                    inDeath();
                    return;

                }
                earthed();
            }
        }
        else
        {
            // When nowOutInterval is true on jumpable ground, the player is lifted to
            // rideObj.BaseR and counted as airborne with one jump used, so one more jump remains.
            if(nowOutInterval() && rideObj.cType != LineEarthBase.CircleType.NOT_JUMP)
            {
                circlePos.y = rideObj.BaseR;
                JumpCnt++;
            }
        }
    }

    public void moveEnd()
    {
        // getLinePos gets true while airborne and false when grounded.
        nowPos = getLinePos(JumpCnt == 0 ? false : true);

        transform.localPosition = nowPos;

        // The body faces along the last step's world motion, minus 90 degrees. Steps under 0.005,
        // whose direction is unstable, keep the previous angle.
        if (Vector2.Distance(transform.position, backPos) > 0.005f)
        {
            angle.z = Mathf.Atan2(transform.position.y - backPos.y, transform.position.x - backPos.x) * Mathf.Rad2Deg - 90;
            playerBody.transform.eulerAngles = angle;
        }

        backPos = transform.position;

    }

    public void speedSet (float inter)
    {
        speedMax = inter;
    }

    /// <summary>
    /// Layers are matched by name. Earth ground of NORMAL or NOT_JUMP type becomes the ride object
    /// and sets the camera, and other types are ignored. Enemy contact kills on color mismatch, and
    /// Gimic objects receive hit with this player.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("Earth"))
        {
            PolygonTable h = other.GetComponent<PolygonTable>();
            
            if(h != null)
            {
                if(h.cType == LineEarthBase.CircleType.NORMAL || h.cType == LineEarthBase.CircleType.NOT_JUMP)
                {
                    setRideObj(h);
                    setCameraMode();
                }
            }
        }else if(other.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            
            EnemyBase e = other.transform.GetComponent<EnemyBase>();
            if(e != null)
            {
                if (!unitColorHitCheck(unitColor, e.getUnitColor()))
                {
                    inDeath();
                }
            }
        }else if (other.gameObject.layer == LayerMask.NameToLayer("Gimic"))
        {
            GimicBase gimic = other.GetComponent<GimicBase>();
            if(gimic != null)
            {
                gimic.hit(this);
            }
        }
    }

    /// <summary>
    /// Resets jump state. On ground other than NOT_JUMP it plays the landing animation, plus a
    /// bubble unless dead. It then kills the player if the ground's color fails unitColorHitCheck.
    /// </summary>
    public override void earthed()
    {
        base.earthed();

        v.y = 0;
        JumpCnt = 0;

        if (rideObj.cType != LineEarthBase.CircleType.NOT_JUMP)
        {
            playerBody.animePlay(PlayerBody.AnimeType.player_bound);

            if (State != STATE.DEATH)
            {
                GameObject bubble = ParticleManager.Instance.play(ParticleManager.ParticleType.Player_Jump_2, transform.position);
                bubble.transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = PlayerBody.getUnitColor(unitColor);
            }
        }
        if (rideObj != null)
        {
            if (!unitColorHitCheck(unitColor ,rideObj.unitColor))
            {
                inDeath();
            }
        }
    }

    #region デス
    public void inDeath()
    {
        // Only NORMAL can die, so hits during the death sequence or in STOP are ignored. Without a
        // CheckPoint nothing happens and the state stays NORMAL.
        if (State != STATE.NORMAL)
        {
            return;
        }

        if (CheckPoint != null)
        {
            SoundManager.Instance.play(SoundLibrary.SE.miss);

            GameCamera.Instance.cameraQuake(0.2f, 0.1f);

            GameObject par = ParticleManager.Instance.play(ParticleManager.ParticleType.Player_Death, transform.position);
            ParticleSystem.MinMaxGradient m = new ParticleSystem.MinMaxGradient(PlayerBody.getUnitColor(unitColor));
            var m2 = par.transform.GetComponent<ParticleSystem>().main;
            m2.startColor = m;

            // Hides the player and stops further triggers until gameContinue turns the collider
            // back on.
            thisCollider.enabled = false;
            transform.localScale = Vector3.zero;

            State = STATE.DEATH;

            SaveDataManager.Instance.getGameData().deathCount++;
            if(SpeedRunManager.Instance != null)
            {
                SpeedRunManager.Instance.addDeath();
            }

            if (FullRunManager.Instance != null)
            {
                FullRunManager.Instance.addDeath();
            }

            StartCoroutine(beBack());
        }
    }

    /// <summary>
    /// Waits about one second and reparents to MainScStart.Instance. It then moves the camera to
    /// the checkpoint, waits for the checkpoint ground, places the player there, and waits for the
    /// camera to settle before restoring scale, gimmicks and NORMAL.
    /// </summary>
    IEnumerator beBack()
    {
        if (rideObj != null)
        {
            rideObj.RideOn = false;
        }

        float time = 0;
        while (time <= 1.0f)
        {
            time += Time.deltaTime;

            yield return null;
        }


        transform.SetParent(MainScStart.Instance.transform);

        yield return null;

        //移動速度低下
        GameCamera.Instance.CameraSpeed = 5.0f;
        //一時座標移動
        GameCamera.Instance.setFixCamera(CheckPoint.transform.position);
        //倍率を戻す
        GameCamera.Instance.destinationScale = CheckPoint.Circle.CameraScaleZ;

        // Polls each frame until the checkpoint ground is active in the hierarchy, since
        // setRideObj below then rides it.
        while (!CheckPoint.Circle.gameObject.activeInHierarchy)
        {
            yield return null;
        }

        setRideObj(CheckPoint.Circle);

        //チェックポイント情報で自機がおく座標を修正
        transform.position = CheckPoint.transform.position;
        zank.resetGlobalPos(transform.position);

        // circlePos.x is matched to the placed position, so the next walking step starts from the
        // checkpoint spot.
        transform.localPosition = CheckPoint.Circle.getLineRect(CheckPoint.Pos.x);
        circlePos.x = CheckPoint.Pos.x;

        //向きを復元
        Muki = CheckPoint.Muki;
        //色を戻す
        unitColor = CheckPoint.unitColor;
        updateColor();

        Vector3 toPos = new Vector3();
        switch (CheckPoint.Circle.cameraMode)
        {
            case LineEarthBase.CameraMode.FIX:
                toPos = CheckPoint.transform.position;
                break;
            case LineEarthBase.CameraMode.CHASE:
                toPos = transform.position;
                break;
            default:
                toPos = transform.position;
                break;
        }
        //カメラを元に戻す
        GameCamera.Instance.CameraSpeed = 5.0f;
        GameCamera.Instance.setFixCamera(toPos);

        // The player stays hidden and in DEATH until the camera is within 0.1 units of toPos.
        while (Vector2.Distance(GameCamera.Instance.thisCamera.transform.position, toPos) >= 0.1f)
        {
            yield return null;
        }

        GameCamera.Instance.CameraSpeed = 1.0f;

        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        GimicResetManager.Instance.resetGimic();

        setCameraMode();
        gameContinue();

        v.x = 0;
    }
    
    /// <summary>
    /// PANORAMA without a CameraPanoramaPack keeps the current camera mode but still sets
    /// destinationScale. An unlisted mode returns before touching the scale.
    /// </summary>
    public void setCameraMode()
    {
        //チェックポイントのエリアに紐づいているカメラモードに変更
        switch (rideObj.cameraMode)
        {
            case LineEarthBase.CameraMode.CHASE:
                GameCamera.Instance.setChaseCamera(transform, rideObj.CameraFixPos);
                break;
            case LineEarthBase.CameraMode.FIX:
                GameCamera.Instance.setFixCamera((Vector2)rideObj.transform.position + rideObj.CameraFixPos);
                break;
            case LineEarthBase.CameraMode.PANORAMA:
                CameraPanoramaPack pack = rideObj.transform.GetComponent<CameraPanoramaPack>();
                if(pack != null)
                {
                    GameCamera.Instance.setPanoramaMode(pack.PackObjects, rideObj.CameraScaleZ);
                }
                break;
            default:
                return;
        }

        //ｚ軸も変更
        GameCamera.Instance.destinationScale = rideObj.CameraScaleZ;
    }
    #endregion
    #region チェックポイント関係

    public void inWalkTo(float pos, UnityEngine.Events.UnityAction in_callBack)
    {
        // Update runs no step in WALKTO, so the player stays still until State is changed.
        State = STATE.WALKTO;
    }

    IEnumerator actionWalkTo(float pos, UnityEngine.Events.UnityAction in_callBack)
    {
        yield return null;
    }
    #endregion

    #region ダッシュ

    /// <summary>
    /// Starts at half speed only while the Vertical axis is positive. Otherwise it stops.
    /// </summary>
    public void startDush()
    {
        if (KeyConfig.GetAxis("Vertical") > 0)
        {
            v.x = 0.5f;
        }
        else
        {
            v.x = 0;
        }

        
    }

    public void breek()
    {
        v.x = 0;
    }

    #endregion

    void gameContinue()
    {

        thisCollider.enabled = true;
        State = STATE.NORMAL;

    }
    
    /// <summary>
    /// Frees the old ground's RideOn and RidingPlayer before the base switch, then claims the new
    /// ground. backPos is reset so the next moveEnd measures motion from here, and the rotation is
    /// zeroed.
    /// </summary>
    public override void setRideObj(LineEarthBase t)
    {
        if (rideObj != null)
        {
            rideObj.RideOn = false;
            rideObj.RidingPlayer = null;
        }
        base.setRideObj(t);

        backPos = transform.position;
        rideObj.RideOn = true;
        rideObj.RidingPlayer = this;

        angle.Set(0, 0, 0);
        transform.eulerAngles = angle;

        playerBody.earth();
    }

    public void bodyColorChangeAB()
    {
        if (!controller.colorChangeActive)
        {
            return;
        }

        // Only COLOR_A and COLOR_B toggle. Any other color is kept, but the refresh and the effect
        // still run.
        switch (unitColor)
        {
            case UNIT_COLOR.COLOR_A:
                unitColor = UNIT_COLOR.COLOR_B;
                break;


            case UNIT_COLOR.COLOR_B:
                unitColor = UNIT_COLOR.COLOR_A;
                break;
        }

        updateColor();

        GameObject cPar = ParticleManager.Instance.play(ParticleManager.ParticleType.Player_CC, transform.position, 0.5f);
        cPar.transform.GetComponent<ParticleSystem>().startColor =  PlayerBody.getUnitColor(unitColor);

        playerBody.animePlay(PlayerBody.AnimeType.player_change);
    }

    public void BbuttonUp()
    {
        bButton = false;
    }

    public void updateColor()
    {
        playerBody.setUnitColor(unitColor);

        // The trajectory gets the body color at half alpha.
        Color colorTemp = PlayerBody.getUnitColor(unitColor);
        colorTemp.a = 0.5f;
        zank.setColor(colorTemp);

        if (rideObj != null)
        {
            // On ground (height 0 or less), a color that fails against the ground's color kills at
            // once.
            if(circlePos.y <= 0)
            {
                if (!unitColorHitCheck(unitColor, rideObj.unitColor))
                {
                    inDeath();
                }
            }
        }
    }

    /// <summary>
    /// True when contact is allowed: never for BLACK, always for WHITE, and otherwise only for the
    /// same color. Example: COLOR_A against COLOR_B is false, and the callers then kill the player.
    /// </summary>
    public static bool unitColorHitCheck(PlayerUpdate.UNIT_COLOR my_c, PlayerUpdate.UNIT_COLOR en_c)
    {
        if (en_c == UNIT_COLOR.BLACK)
        {
            return false;
        }
        else if (en_c == UNIT_COLOR.WHITE)
        {
            return true;
        }

        if (my_c == en_c)
        {
            return true;
        }
        return false;
    }

    void inPause(bool isPause)
    {
        // Pause toggles are ignored in DEATH, leaving the state to beBack.
        if (State == STATE.DEATH)
        {
            return;
        }
        if (isPause)
        {
            // Any state other than STAND resumes as NORMAL.
            resumeState = State == STATE.STAND ? STATE.STAND : STATE.NORMAL;
            State = STATE.STOP;
        }
        else
        {
            State = resumeState;
        }
    }

    public void ini()
    {
        zank.resetGlobalPos(transform.position);
        // Sets the field directly, bypassing the Muki setter, so speedBooster keeps its current
        // sign.
        muki = MUKI.RIGHT;
    }
}
