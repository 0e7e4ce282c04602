/*
 * Runs the one-time startup sequence. run starts the loading coroutine, which tints the loading
 * graphic with a random unit color, plays the circle animation once, then starts loadAll and waits
 * for its end callback. loadAll walks every value of six enums and loads or caches each entry.
 * After each entry it reports the running fraction through a callback that grows the circle, turns
 * the player marker and writes the percent. Once loading ends, the canvas fades out, the caller's
 * action runs and FirstLoadingScene is unloaded. Instance is set in Awake, so callers must reach
 * it after this object has awakened.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vectrosity;

/// <summary>
/// 起動時に読み込むマネージャー
/// </summary>
public class FirstLoadManager : MonoBehaviour {

    [SerializeField]
    private CanvasGroup canvasGroup;
    [SerializeField]
    private Image playerImage;
    [SerializeField]
    private RectTransform playerPos;
    [SerializeField]
    private PolygonTable circleTable;
    [SerializeField]
    private VectorObject2D vectorLine;
    [SerializeField]
    private Animator playerAnime;
    [SerializeField]
    private Text persentText;

    public static FirstLoadManager Instance { get; set; }

    void Awake() {
        Instance = this;
    }

    /// <summary>
    /// Returns at once. call is invoked only near the end of the coroutine, after loading and the
    /// fade, just before this scene unloads.
    /// </summary>
    public void run(UnityAction call) {
        StartCoroutine(loading(call));
    }

    //起動時に一度だけ実行したい処理をここに記述する
    private IEnumerator loading(UnityAction call) {
        yield return null;

        //使用するプレイヤーの色決め
        int colorNo = UnityEngine.Random.Range((int)PlayerUpdate.UNIT_COLOR.RED, (int)PlayerUpdate.UNIT_COLOR.BLACK);
        // Random.Range with int bounds excludes the upper bound, so colorNo runs from RED up to
        // the value just below BLACK. The same color tints both the vector line and the circle
        // image.
        PlayerUpdate.UNIT_COLOR color = (PlayerUpdate.UNIT_COLOR)colorNo;
        //Vektorの線の色指定
        vectorLine.vectorLine.SetColor(PlayerBody.getUnitColor(color));
        //円グラフ丸部分の色指定
        playerImage.color = PlayerBody.getUnitColor(color);

        //真っ暗から戻るやつ
        float cnt = 1.0f;
        // This is only a frame wait: 1.0 falls by 0.02 per frame, so about 50 frames pass and
        // nothing on screen changes here.
        while (cnt > 0f) {
            cnt -= 0.02f;
            yield return null;
        }



        //円グラフを走らせる
        playerAnime.Play("firstLoad");

        //一周分まつ
        yield return null;
        // The yield just above lets the Play call take effect first, so normalizedTime is read
        // from the firstLoad state. A value of 1 means one full play of that state.
        while (playerAnime.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) {
            yield return null;
        }


        //読み込みスタート
        bool load = false;
        
        // One vector is reused by every progress callback. For example, per = 0.25 gives
        // IntervalMax 12.5, a 90 degree turn and the text 25%.
        Vector3 bufVector = new Vector3();
        StartCoroutine(loadAll(
            (float per) => {
                //進捗があったら円グラフを伸ばす
                circleTable.IntervalMax = 50 * per;
                circleTable.makeLines();



                //ぐるぐる回るやつ
                bufVector.Set(0f, 0f, 360 * per);
                playerPos.localEulerAngles = bufVector;


                //ぐるぐる回ってるところに%表示
                persentText.text = ((int)(per*100)) + "%";
            },
            //読み込みおわり
            () => { load = true; }
        ));

        //読み込み待ち
        while (!load) {
            // load is set to true only by loadAll's end callback.
            yield return null;
        }

        //真っ暗なるやつ
        cnt = 1.0f;
        // Another plain wait of about 50 frames.
        while (cnt > 0f) {
            cnt -= 0.02f;
            yield return null;
        }

        //ロゴ表示
        cnt = 1f;
        while (cnt > 0f) {
            cnt -= 0.05f;
            // The clamp makes the last alpha exactly 0. The fade from 1 takes about 20 frames at
            // 0.05 per frame.
            if (cnt < 0f) {
                cnt = 0f;
            }
            canvasGroup.alpha = cnt;
            yield return null;
        }


        //ロゴ表示から0.5秒待ち
        cnt = 0.5f;
        // This is counted in frames, not seconds: 25 frames at 0.02 each, which equals half a
        // second only at 50 frames per second.
        while (cnt > 0f) {
            cnt -= 0.02f;
            yield return null;
        }

        // The caller's action runs before the unload request, while this scene's objects still
        // exist.
        call();

        //終了
        SceneManager.UnloadSceneAsync("FirstLoadingScene");
    }


    /// <summary>
    /// Loads backgrounds, worlds, gimmicks, NPCs, particles and enemies in that order, calling
    /// process with nowCnt / maxCnt after each entry, then process(1f) and endCall. maxCnt is the
    /// total member count of the six enums, so the fraction reaches 1 on the last entry. For
    /// example, with 40 members in all, the tenth entry reports 0.25.
    /// </summary>
    private IEnumerator loadAll(UnityAction<float> process, UnityAction endCall) {

        //各Manager取得
        PrefabCacheManager cache = PrefabCacheManager.Instance;

        //読み込む数の計算
        float maxCnt = 0;
        float nowCnt = 0;

        //背景数
        maxCnt += System.Enum.GetNames(typeof(BackGroundManager.TYPE)).Length;
        //ワールド数
        maxCnt += System.Enum.GetNames(typeof(WorldObject.World)).Length;
        //ギミック数
        maxCnt += System.Enum.GetNames(typeof(PrefabCacheManager.Gimic)).Length;
        //NPC数
        maxCnt += System.Enum.GetNames(typeof(PrefabCacheManager.NPC)).Length;
        //パーティクル数
        maxCnt += System.Enum.GetNames(typeof(ParticleManager.ParticleType)).Length;
        //敵数
        maxCnt += System.Enum.GetNames(typeof(EnemyCall.Type)).Length;


        //静的初期化
        MenuManagerBase.gameInit();
        // Static state is reset before any asset is fetched.
        TutorialGuideIcon.gameInit();

        //先に取ってくる
        PrefabCacheManager.Instance.getFont();

        //背景の読み込み(各世界のレイヤーと背景分)
        AssetBundleManager.Instance.open("back_ground");
        // The back_ground bundle stays open for the whole loop and is closed once after it.
        foreach (BackGroundManager.TYPE type in System.Enum.GetValues(typeof(BackGroundManager.TYPE)))
        {
            BackGroundManager.Instance.loadBack(type);
            nowCnt++;
            process(nowCnt / maxCnt);
            yield return null;
        }
        AssetBundleManager.Instance.close();

        //ワールド全部
        foreach (WorldObject.World world in System.Enum.GetValues(typeof(WorldObject.World))) {
            //世界の読み込み開始
            bool end = false;
            // loadWorld reports its own progress. The loop below waits frame by frame until it
            // reports 1 or more, and only then counts the world.
            cache.loadWorld(world, (float percent) => {
                if (percent >= 1) {
                    end = true;
                }
            });
            while (!end) {
                yield return null;
            }

            nowCnt++;
            process(nowCnt / maxCnt);
        }

        //Gimic系

        foreach (PrefabCacheManager.Gimic gimic in System.Enum.GetValues(typeof(PrefabCacheManager.Gimic)))
        {
            cache.getGimic(gimic);
            nowCnt++;
            process(nowCnt / maxCnt);
            yield return null;
        }


        //NPC系
        foreach (PrefabCacheManager.NPC npc in System.Enum.GetValues(typeof(PrefabCacheManager.NPC)))
        {
            cache.getNPC(npc);
            nowCnt++;
            process(nowCnt / maxCnt);
            yield return null;
        }

        //パーティクル
        foreach (ParticleManager.ParticleType particle in System.Enum.GetValues(typeof(ParticleManager.ParticleType)))
        {
            ParticleManager.Instance.load(particle);
            nowCnt++;
            process(nowCnt / maxCnt);
            yield return null;
        }

        //敵
        foreach (EnemyCall.Type enemy in System.Enum.GetValues(typeof(EnemyCall.Type)))
        {
            PrefabCacheManager.Instance.getEnemy(enemy);
            nowCnt++;
            process(nowCnt / maxCnt);
            yield return null;
        }

        // Reports 100% even when every enum is empty and no per-entry report was made. No division
        // happens in that case, because none of the loops run.
        process(1f);
        endCall();

        yield return null;
    }
}
