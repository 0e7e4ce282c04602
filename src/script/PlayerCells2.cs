/*
 * Controls the player's special-ability projectile as coroutines held in nowRun. charge starts
 * chargeUpdate, which grows the shot to scale 0.6 over ten frames, keeps it on the player and
 * makes it blink. fire stops that, places the shot on the player's current line through startCell,
 * opens the PlayerCell2Scorp sensor and runs shotUpdate, which homes on the sensor's target or
 * otherwise climbs along the line. In the SHOT step, touching an enemy with EnemyBase calls hit
 * and then stopCell, which hides the shot, plays the hit particle and returns to NONE, while zank
 * follows the shot's position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// プレイヤーの特殊能力で撃つ魔法弾のスクリプト
/// </summary>
public class PlayerCells2 : LineRunner
{    
    [SerializeField]
    private PlayerUpdate player;
    [SerializeField]
    private PlayerTrajectory zank;
    [SerializeField]
    private PlayerCell2Scorp cellScorp;
    [SerializeField]
    private ParticleSystem hitParticle;

    private Image image;

    private EnemyBase enemyData;	//当たった対象のスクリプト
    private ParticleInterface particle;
    private float size;
    private RectTransform rectTransform;
    private CircleCollider2D coll;
    private SoundLibrary soundLibrary;
    private Vector2 v;
    /// <summary>
    /// Passed to getLinePos, and starts from the player's upShot when the shot is fired.
    /// </summary>
    private bool dropping;

    /// <summary>
    /// 現在の処理段階
    /// </summary>
    private enum CellStep
    {
        /// <summary>
        /// 何もしていない状態
        /// </summary>
        NONE,

        /// <summary>
        /// 溜めている状態
        /// </summary>
        CHARGE,
        /// <summary>
        /// 飛行中
        /// </summary>
        FLYING,

        /// <summary>
        /// 発射
        /// </summary>
        SHOT,
    }
    /// <summary>
    /// Decides whether a pause toggle restarts nowRun, and whether enemy contact counts, which it
    /// does only in SHOT.
    /// </summary>
    private CellStep step;

    /// <summary>
    /// 自動追尾するオブジェクトのTransform
    /// </summary>
    public Transform rockOnObj { get; set; }

    /// <summary>
    /// The same IEnumerator is kept so that isPause can stop it and restart it, and a restart
    /// resumes after its last yield.
    /// </summary>
    private System.Collections.IEnumerator nowRun = null;
    

    /// <summary>
    /// 初期化処理、追加されたタイミングで呼ばれる
    /// </summary>
    void Start()
    {
        //プレイヤーの情報取得
        player = PlayerUpdate.Instance;

        //飛行用のラインガイドをパーティクル管理側へ移す
        zank.transform.SetParent(ParticleManager.Instance.transform);

        soundLibrary = transform.GetComponent<SoundLibrary>();
        rectTransform = transform.GetComponent<RectTransform>();
        coll = transform.GetComponent<CircleCollider2D>();
        particle = transform.GetComponent<ParticleInterface>();
        image = transform.GetComponent<Image>();

        step = CellStep.NONE;
        size = 0;
        dropping = false;

        // Scale zero keeps the shot invisible until charge grows it.
        rectTransform.localScale = Vector2.zero;


        PauseManager.Instance.addSingle( isPause );
    }

    /// <summary>
    /// 待機位置に入る
    /// </summary>
    public void charge()
    {
        if (nowRun != null) { StopCoroutine(nowRun); }

        // Clears any previous lock before a new charge.
        rockOnObj = null;

        zank.resetGlobalPos( player.transform.position);

        nowRun = chargeUpdate();
        StartCoroutine(nowRun); 
    }

    /// <summary>
    /// 撃ち放された時、
    /// </summary>
    public void fire()
    {
        StopCoroutine(nowRun);
        rectTransform.localScale = Vector3.one * 0.6f;
        image.color = Color.white;

        startCell();
        nowRun = shotUpdate();
        StartCoroutine(nowRun);
    }

    private IEnumerator chargeUpdate()
    {
        coll.enabled = true;
        step = CellStep.CHARGE;
        coll.enabled = true;

        this.transform.position = player.transform.position;

        int cAnime = 0;
        Color cAnimeColor = Color.white;

        while (true)
        {            

            // size rises by 10 per frame to 100, so growth takes ten frames, and size 50 gives
            // scale 0.3.
            if (size < 100)
            {
                size += 10;
                if (size >= 100)
                {
                    size = 100;
                }
                rectTransform.localScale = new Vector2( (size / 100)*0.6f, (size / 100) * 0.6f);
            }

            this.transform.position = player.transform.position;

            zank.setGlobalPos(transform.position);

            // cAnime counts 1 to 10, showing full alpha for 1 to 5 and half alpha for 6 to 10, so
            // the blink cycle is ten frames.
            cAnime ++;
            cAnimeColor.a = cAnime <= 5 ? 1f : 0.5f; 
            image.color = cAnimeColor;
            if (cAnime >= 10) { cAnime = 0; }
            yield return null;

        }
    }

    private IEnumerator shotUpdate()
    {
        size = 0;

        image.color = new Color(1, 0, 0);
        v.y = 8;

        while (true)
        {
            // The sensor's target is read every frame, so a lock made in mid-flight turns the shot
            // right away.
            rockOnObj = cellScorp.target;

            if (rockOnObj != null)
            {
                // Steps 0.25 world units straight toward the target each frame, so a target
                // directly above gives angle π/2 and adds 0.25 to y.
                float angle = Mathf.Atan2( (rockOnObj.position.y - transform.position.y) , (rockOnObj.position.x - transform.position.x));

                transform.position = new Vector2(Mathf.Cos(angle) * 0.25f + transform.position.x, Mathf.Sin(angle) * 0.25f + transform.position.y);
            }
            else
            {
                circlePos.y += 5;
                transform.localPosition = this.getLinePos(dropping);
            }



            zank.setGlobalPos(transform.position);

            // 10 degrees per frame makes a full turn every 36 frames.
            image.transform.Rotate(0, 0, 10);
            
            yield return null;
        }
    }

    void lunding()
    {        
        dropping = false;
        image.color = Color.white;
    }

    private void startCell()
    {
        this.setRideObj(player.getRideObj());

        circlePos.x = player.circlePos.x;

        dropping = player.upShot;

        circlePos.y = player.circlePos.y;
        // The BaseR lift only survives when dropping is true, because the block below resets y to
        // 0 otherwise.
        if (player.JumpCnt <= 0) { circlePos.y += this.rideObj.BaseR; }


        //しゃがんでいる場合はちゃんと地面にあたるように
        if (dropping == false)
        {
            circlePos.y = 0;
            lunding();
        }


        cellScorp.open();

        transform.localPosition = this.getLinePos(dropping);

        step = CellStep.SHOT;

        // nowRun still holds chargeUpdate here, since fire assigns shotUpdate only after this
        // returns.
        StopCoroutine(nowRun);
    }

    /// <summary>
    /// 撃ち出しの停止
    /// </summary>
    public void stopCell()
    {
        coll.enabled = false;

        // Leaves size at 1, so the next charge reaches the 100 clamp after ten frames (1, 11, …
        // 91, then 101 clamped).
        size = 1;
        v.Set(0f, 0f);
        rectTransform.localScale = new Vector2(0, 0);

        hitParticle.Play();

        if (nowRun != null)
        {
            StopCoroutine(nowRun);
        }

        cellScorp.close();
        rockOnObj = null;
        step = CellStep.NONE;
    }

    void isPause(bool isPause)
    {
        this.enabled = !isPause;

        // In the NONE step no coroutine is restarted on unpause.
        if (step != CellStep.NONE)
        {
            StopCoroutine(nowRun);
            if (!isPause) { StartCoroutine(nowRun); }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Terrain contact is ignored, and only non-Earth layers are checked during SHOT.
        if (other.gameObject.layer == LayerMask.NameToLayer("Earth"))
        {

        }
        else if (step == CellStep.SHOT)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("Enemy"))
            {
                EnemyBase enemyBase = other.gameObject.transform.GetComponent<EnemyBase>();

                if (enemyBase != null)
                {
                    Debug.Log("HIT:" + other.gameObject.name);

                    enemyBase.hit();
                    lunding();
                    stopCell();
                }
            }

        }   

    }

}
