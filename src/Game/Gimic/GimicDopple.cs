/*
 * Runs a copy of the player on a second circle while the player rides a linked circle. Start
 * spawns the moving child, takes its image and collider, routes the child's trigger callback into
 * collUpdate, and records how much the two circle radii differ. Update then steps a three-state
 * machine. WAITING lasts until the player rides playerRideCircle in NORMAL state. STANDING is used
 * only in the tutorial and holds the player until the camera is centered. RUNNING copies the
 * player's circle position, rotation and color each frame until the player leaves the circle or
 * dies. While running, touching an Enemy of a different color kills the player.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public class GimicDopple : MonoBehaviour
{
    //プレイヤーの座標などを追尾する円
    [SerializeField]
    private PolygonTable playerRideCircle;
    //逆方向に走るフラグ
    [SerializeField]
    private bool reverce;
    //動く際一時停止する
    [SerializeField]
    private bool tutorial;

    //ゲーム上で役割を果たす円
    private PolygonTable secondCircle;

    //自身の画像、コライダー
    private Image image;
    private Collider2D coll;

    //ギミックオブジェクト（動く子供オブジェクト）
    private GimicDoppleInter gimicInter;


    //状態遷移
    private State nowState;
    /// <summary>
    /// WAITING goes to RUNNING directly, or through STANDING when tutorial is set. RUNNING always
    /// returns to WAITING through runEnd, so the run can start again on a later ride.
    /// </summary>
    private enum State
    {
        WAITING,
        STANDING,
        RUNNING
    }

    //プレイヤーのアップデートをキャッシュ
    private PlayerUpdate player;
    //プレイヤーのcirclePosの値
    private float inter;
    //プレイヤーの色データ
    private PlayerUpdate.UNIT_COLOR unitColor;
    //カラーセット
    private Color imageColor = Color.white;
    /// <summary>
    /// The child's local position when the run starts. Once the child is more than 100 units from
    /// it, running() turns the collider on.
    /// </summary>
    private Vector3 bufPos = Vector3.zero;
    void Start()
    {

        //誘導オブジェクトの生成、値をセット
        GameObject temp = PrefabCacheManager.Instance.getGimic(PrefabCacheManager.Gimic.Dopple);
        GameObject obj = Instantiate(temp);
        gimicInter = obj.transform.GetComponent<GimicDoppleInter>();
        gimicInter.transform.SetParent(transform, false);
        gimicInter.transform.localPosition = Vector2.zero;
        //自身の円はPolygonTableを使用
        secondCircle = transform.GetComponent<PolygonTable>();

        image = gimicInter.mainImage;
        coll = gimicInter.mainColl;
        gimicInter.mainCall = collUpdate;
        player = PlayerUpdate.Instance;

        gimicInter.setRideObj(secondCircle);
        // This radius gap offsets the player's circlePos.y when it is copied. For example, radii
        // of 300 and 200 give an inter of 100, so a player y of 500 becomes 400 on this circle.
        inter = playerRideCircle.BaseR - secondCircle.BaseR;

        // The copy stays invisible and unable to collide until runStart or standing shows it.
        coll.enabled = false;
        image.enabled = false;

    }

    // Update is called once per frame
    void Update()
    {
        //エディタ上でオブジェクトを初期化した際の例外処理
        if (playerRideCircle == null) return;

        switch (nowState)
        {
            case State.WAITING:
                // runStart switches the player to STOP in tutorial mode, which is why this check
                // waits for NORMAL before it fires.
                if (playerRideCircle.RideOn && PlayerUpdate.Instance.State == PlayerUpdate.STATE.NORMAL)
                {
                    runStart();
                }
                break;
            case State.STANDING:
                standing();
                break;
            case State.RUNNING:
                running();
                break;
        }
    }

    //走り始める
    private void runStart()
    {
        // In tutorial mode the player is frozen and the image stays hidden until standing() sees
        // the camera arrive. Otherwise the copy appears at once with a jump effect.
        if (tutorial)
        {
            player.State = PlayerUpdate.STATE.STOP;
            nowState = State.STANDING;
        }
        else
        {
            image.enabled = true;
            ParticleManager.Instance.play(ParticleManager.ParticleType.Player_Jump, gimicInter.transform.position);
            nowState = State.RUNNING;

        }
        unitColor = player.unitColor;
        imageColor = PlayerBody.getUnitColor(unitColor);
        image.color = imageColor;
        // The collider stays off at the start point so nothing is hit on spawn. running() enables
        // it once the copy has moved more than 100 units from bufPos.
        coll.enabled = false;


        // The position is set now, not on the next frame, so the copy is drawn in the right place
        // as soon as it appears and bufPos records that spot.
        gimicInter.circlePos.Set(player.circlePos.x, player.circlePos.y - inter);
        gimicInter.transform.localPosition = gimicInter.getLinePos(player.JumpCnt > 0);
        unitColor = player.unitColor;
        bufPos = gimicInter.transform.localPosition;

    }


    //プレイヤー位置に移動待機
    private void standing()
    {
        // The player is released only once the camera is within 0.1 units of the ride circle.
        // player.breek() is then called before the run starts.
        if (player.State == PlayerUpdate.STATE.STOP
            && Vector2.Distance(playerRideCircle.transform.position, GameCamera.Instance.transform.position) < 0.1f)
        {
            player.State = PlayerUpdate.STATE.NORMAL;
            image.enabled = true;
            player.breek();
            ParticleManager.Instance.play(ParticleManager.ParticleType.Player_Jump, gimicInter.transform.position);
            nowState = State.RUNNING;

        }
    }

    //走る処理
    private void running()
    {
        // Death is checked before anything else, so a dead player never keeps moving the copy.
        if (player.State == PlayerUpdate.STATE.DEATH)
        {
            death();
            return;
        }

        //ボタンが離される、あるいし所定の位置に移動したらやめる
        if (!playerRideCircle.RideOn)
        {
            // runEnd hides the copy and disables its collider. The jump effect then marks where it
            // vanished.
            runEnd();
            ParticleManager.Instance.play(ParticleManager.ParticleType.Player_Jump, gimicInter.transform.position);
            return;
        }


        //一定の位置についたら当たり判定有効
        if (!coll.enabled && Vector2.Distance(bufPos, gimicInter.transform.localPosition) > 100)
        {
            // The color is refreshed again at the moment the copy becomes able to hit enemies.
            coll.enabled = true;
            imageColor = PlayerBody.getUnitColor(unitColor);
            image.color = imageColor;

        }

        //色変更
        if (unitColor != player.unitColor)
        {
            // Tracking the cached unitColor means the color lookup runs only on frames where the
            // player's color actually changed.
            unitColor = player.unitColor;
            imageColor = PlayerBody.getUnitColor(unitColor);
            image.color = imageColor;
        }

        gimicInter.circlePos.Set(player.circlePos.x, player.circlePos.y - inter);
        // In reverse mode the line position is negated, which mirrors it through the circle
        // center. Then 180 is added to the z angle, so a player body at 30 degrees gives 210.
        if (reverce)
        {
            //逆方向に它の場合は位置をそのまま上下反転
            gimicInter.transform.localPosition = gimicInter.getLinePos(player.JumpCnt > 0) * -1;
            Vector3 angle = player.playerBody.transform.eulerAngles;
            angle.z -= -180;
            gimicInter.transform.eulerAngles = angle;
        }
        else
        {
            //そうでないばあいはそのまま
            gimicInter.transform.localPosition = gimicInter.getLinePos(player.JumpCnt > 0);
            // In normal mode the copy uses the same line position and the same rotation as the
            // player body.
            gimicInter.transform.eulerAngles = player.playerBody.transform.eulerAngles;
        }
    }

    //走りやめ
    private void runEnd()
    {
        image.enabled = false;
        coll.enabled = false;
        // Going back to WAITING lets the Update check start a new run the next time the player
        // rides in NORMAL state.
        nowState = State.WAITING;
    }

    //プレイヤーの死亡
    private void death()
    {
        // death() is reached from the DEATH state and from enemy contact. It calls the player's
        // death handling, plays the death effect at the copy, then resets like a normal end.
        player.inDeath();
        ParticleManager.Instance.play(ParticleManager.ParticleType.Player_Death, gimicInter.transform.position);
        runEnd();
    }



    //何かが当たっていたら
    private void collUpdate(Collider2D other)
    {
        //走っていて尚且つ、触れたのがEnemyだったら
        if (nowState == State.RUNNING && other.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            //EnemyBaseを取得
            EnemyBase body = other.transform.GetComponent<EnemyBase>();

            //存在していて尚且つ、自身と違う色だったら
            if (body != null && body.getUnitColor() != unitColor)
            {
                //プレイヤー死亡
                death();
            }
        }
    }
}
