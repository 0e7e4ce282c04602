/*
 * Sets up the first world when the main scene starts, and swaps worlds later on. Awake registers
 * the singletons. Start initialises the world already placed in the scene, the player, the camera
 * and the BGM, then additively loads the controller, pause-button and tutorial scenes. A world
 * change takes two steps: setUpWorld caches the target world, spawn ID and prefab, then
 * updateWorld runs changeCor. changeCor erases the old world, instantiates the new one, waits for
 * the background blend, fades the map canvas in and runs the caller's callback. The loading flag
 * makes changeWorld ignore requests while a change runs, and backTitle tears down the world and
 * its helper scenes before loading the title scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// メイン画面の開始とワールド管理
/// </summary>
public class MainScStart : MonoBehaviour
{

    public PlayerUpdate player;         //プレイヤーのスクリプト

    /// <summary>
    /// Parent of every instantiated world, and SetParent with worldPositionStays false keeps the
    /// prefab's local layout under it.
    /// </summary>
    [SerializeField]
    private Transform worldHolder;
    /// <summary>
    /// Starts as the world placed in the scene, which Start uses, and is replaced by each
    /// changeCor.
    /// </summary>
    [SerializeField]
    private WorldObject worldObject;    //現在のエリアのスクリプト
    /// <summary>
    /// Moved under canvasGroup in eraseWorld so that destroying the old world does not destroy it
    /// too.
    /// </summary>
    [SerializeField]
    private Transform checkHeart;

    /// <summary>
    /// Its alpha is reset to 0 at the start of each change and raised back to 1 once the background
    /// is ready.
    /// </summary>
    [SerializeField]
    private CanvasGroup canvasGroup;

    private Transform backGround;       //背景

    private LineEarthBase[] canvasRenderers;                   //地形たち

    /// <summary>
    /// Only the first Awake sets this, so a second MainScStart leaves the first one as Instance.
    /// </summary>
    public static MainScStart Instance { get; set; }     //自身のインスタンス

    /// <summary>
    /// -1 is also the spawn ID Start passes for the initial world.
    /// </summary>
    private int nextWorldStartID = -1;  //次のワールドのスポーンID
    private WorldObject.World nextWorld;
    /// <summary>
    /// changeCor waits while this is null and clears it after instantiating, so each setUpWorld
    /// feeds exactly one change.
    /// </summary>
    private GameObject nextWorldObj;

    private Camera gameCamera;          //カメラ

    public CanvasGroup MapCanvas { get { return canvasGroup; } }               //マップマウント用Canvas
    public WorldObject WorldObject { get { return worldObject; } }

    private IEnumerator checkDrawCro;

    void Awake()
    {
        //自身のインスタンス登録
        if (Instance == null)
        {
            Instance = this;

        }

        // Unlike Instance above, this is overwritten on every Awake.
        PlayerUpdate.Instance = player;      //プレイヤーのインスタンス登録
    }

    void Start()
    {
        //ゲームカメラを検索
        gameCamera = GameCamera.Instance.thisCamera;

        // With no world in the scene, nothing is initialised here, but the additive scene loads
        // below still run.
        if (worldObject != null)
        {
            //ワールド初期化
            InterfaceManager.Instance.nowWorld = WorldObject.World.Blue;
            worldObject.ini(InterfaceManager.Instance.nowWorld, -1);

            //プレイヤー初期化
            player.ini();
            GameCamera.Instance.setPos = PlayerUpdate.Instance.transform.position;      //カメラとプレイヤー位置を合わせる

            //ワールドのBGMを再生
            SoundManager.Instance.play(worldObject.getBGM());

            //プレイヤーのステータスをメインに変更
            player.State = PlayerUpdate.STATE.NORMAL;

            UIHolder.Instance.enabled = true;

        }

        // Additive LoadScene completes on a later frame, so managers from these scenes are not yet
        // available during this Start.
        SceneManager.LoadScene("PlayerControllerScene", LoadSceneMode.Additive);        //プレイヤー操作用シーンをメインに絡ませる
        SceneManager.LoadScene("PhonePauseButtonScene", LoadSceneMode.Additive);        //ポーズ用ボタンをメインに絡ませる
        SceneManager.LoadScene("TutorialScene", LoadSceneMode.Additive);                //チュートリアル用シーンをメインに絡ませる


    }

    /// <summary>
    /// 次のワールドのセット
    /// </summary>
    /// <param name="in_world">呼びたいワールド</param>
    /// <param name="in_startPointID">スタート位置の名前</param>
    public void setUpWorld(WorldObject.World in_world, int in_startPointID)
    {
        nextWorld = in_world;
        nextWorldStartID = in_startPointID;
        // The prefab is fetched right away, and changeCor polls until it is non-null.
        nextWorldObj = PrefabCacheManager.Instance.getWorld(in_world);
    }

    /// <summary>
    /// ワールドの更新をかける(セットアップがもっと前に必要です)
    /// </summary>
    /// <param name="call">更新後に呼ばれる処理</param>
    public void updateWorld( UnityEngine.Events.UnityAction call = null)
    {
        // If setUpWorld has not run since the last change, nextWorldObj is null and the coroutine
        // stays in its wait loop until it does.
        StartCoroutine(changeCor(call));
    }

    /// <summary>
    /// ワールドの切り替えコルーチン
    /// </summary>
    /// <param name="call"></param>
    /// <returns></returns>
    private IEnumerator changeCor(UnityEngine.Events.UnityAction call = null )
    {
        // UI is disabled and loading is set before the first yield, so a changeWorld call made in
        // the same frame is already rejected.
        UIHolder.Instance.enabled = false;

        loading = true;

        //キャンパスのアルファ値を０に設定
        canvasGroup.alpha = 0;

        //次のワールドのオブジェクトが見つかるまで待機する
        while (nextWorldObj == null)
        {
            yield return null;
        }

        
        XButtonManager.Instance.forceClose();


        //前のワールドを消す
        eraseWorld();

        //スピードラン用のワールドならステータス表示用シーンを読み込む
        if (nextWorld == WorldObject.World.SpeedRunRoom)
        {
            // Loaded after eraseWorld, so that method's unload acts on the previous room's status
            // scene and not on this one.
            SceneManager.LoadScene("StageStatusScene", LoadSceneMode.Additive);             //ステータス表示用シーンを絡ませる
        }


        //新しいワールドを呼ぶ、初期化
        worldObject = GameObject.Instantiate(nextWorldObj).GetComponent<WorldObject>();
        worldObject.transform.SetParent(worldHolder.transform, false);

        InterfaceManager.Instance.nowWorld = nextWorld;
        worldObject.thisWorld = nextWorld;

        // Gimmicks are reset after the new world exists but before its ini call places the player.
        GimicResetManager.Instance.resetGimic();

        worldObject.ini(nextWorld, nextWorldStartID);
        // The game stays paused through the fade, and only the Normal case below lifts it.
        PauseManager.Instance.changePause(true);

        // Cleared so the next change waits for a fresh setUpWorld.
        nextWorldObj = null;

        CheckPointHeart.Instance.setEnable(false);

        // draw keeps endFade's result, and when it is false the world name is shown at the end of
        // the coroutine instead of from this callback.
        bool draw =  ScreenFadeManager.Instance.endFade(1,()=>
        {
            // World and WorldName are matched by member name, ignoring case, so a World with no
            // WorldName of the same name makes Enum.Parse throw ArgumentException.
            LanguageManager.WorldName worldName = (LanguageManager.WorldName)System.Enum.Parse(typeof(LanguageManager.WorldName), nextWorld.ToString(),true);

            string name = LanguageManager.Instance.getText(worldName);

          
            



            StageBox.Instance.play(name); 


        });

        //プレイヤー情報初期化
        player.breek();
        player.V.Set( 0,0);

        // Set by the background callback, and the loop below holds every later step until the
        // blend has finished.
        bool waiting = false;

        //バックグラウンドの更新(２重ブレンドを防ぐために話終了まで処理を止める。)
        BackGroundManager.Instance.worldUpdate(() =>
        {
            waiting = true; 


        }, 1, InterfaceManager.Instance.nowWorld);

        while(waiting == false)
        {
            yield return null;
        }

        //少しずつ見えるように。
        float cnt = 0;
        // Adding 0.05 per frame takes about 20 frames, with the last step clamped to exactly 1.
        while (cnt < 1)
        {
            cnt += 0.05f;
            if (cnt > 1)
            {
                cnt = 1;
            }
            canvasGroup.alpha = cnt;
            yield return null;
        }



        switch (InterfaceManager.Instance.gameMode)
        {

            // Tutorial and any mode not listed here keep the pause set earlier in the change.
            case InterfaceManager.GameMode.Normal:
                //ポーズ解除
                PauseManager.Instance.changePause(false);

                break;

            case InterfaceManager.GameMode.Tutorial:
                break;

                    
        }


        //サウンド再生
        SoundManager.Instance.play(worldObject.getBGM());


        if (draw == false)
        {

            LanguageManager.WorldName worldName = (LanguageManager.WorldName)System.Enum.Parse(typeof(LanguageManager.WorldName), nextWorld.ToString(), true);

            string name = LanguageManager.Instance.getText(worldName);
            StageBox.Instance.play(name);
        }

        
        

        //呼び出された処理があったら実装
        if (call != null)
        {
            // The callback runs while loading is still true, so a changeWorld issued from inside
            // it is ignored.
            call();
        }

        loading = false;


        PlayTimeManager.Instance.watchEnable = true;

        UIHolder.Instance.enabled = true;

        TouchBlockManager.blockOn(false);




        yield break;

    }


    /// <summary>
    /// Guards changeWorld: true from the first frame of changeCor until just after the callback has
    /// run.
    /// </summary>
    private bool loading = false;
    /// <summary>
    /// ワールドを一瞬で切り替える
    /// </summary>
    /// <param name="w">切り替えるワールド</param>
    /// <param name="in_startPointID">ワールドのスポーンID</param>
    public void changeWorld(WorldObject.World w,int in_startPointID ,UnityEngine.Events.UnityAction call = null)
    {
        if (loading != false)
        {
            return;
        }

        // Calls made during a change are dropped, not queued.
        setUpWorld(w, in_startPointID);
        updateWorld(call);
    }

    /// <summary>
    /// ワールドを消す
    /// </summary>
    private void eraseWorld()
    {
        
        if (checkDrawCro != null)
        {
            StopCoroutine(checkDrawCro);
            checkDrawCro = null;
        }

        //念のためプレイヤーとチェックハートの位置をリセット(消える予定のCanvasに巻き込まれないように)
        player.transform.SetParent(canvasGroup.transform);        
        checkHeart.SetParent(canvasGroup.transform);

        PauseManager.Instance.erase();
        GimicResetManager.Instance.erase();
        EnemyActiveManager.Instance.erase();

        //以前にWorldObjectを作っていたなら。
        if (worldObject != null)
        {

            if (backGround != null)
            {
                Destroy(backGround.gameObject);
            }
            Destroy(worldObject.gameObject);
        }

        //スピードランのステータスシーンをアンロードする
        if(StageStatusManager.Instance != null)
        {
            SceneManager.UnloadScene("StageStatusScene");
        }

        System.GC.Collect();
    }

    /// <summary>
    /// 順位報告画面から抜けた時に呼ばれる。
    /// </summary>
    /// <param name="w"></param>
    public void reloadSpeedRun(WorldObject.World w)
    {
        StartCoroutine(reloadSpeedRunCall(w));
    }

    /// <summary>
    /// Unloads the timer, changes to world w at spawn 0, waits for the change to finish, reloads
    /// the timer and hands w to the manager for the current mode.
    /// </summary>
    private IEnumerator reloadSpeedRunCall(WorldObject.World w)
    {

        //まずはタイマーを消す
        var op = SceneManager.UnloadSceneAsync("TimerScene");

        while (op.isDone == false)
        {
            yield return null;
        }



        //ワールドへ飛ぶ
        bool done = false;
        GameCamera.Instance.setScale = 1;
        
        // The callback pauses again, so the new world stays frozen while the timer scene loads.
        changeWorld(w, 0, () =>
        {
            PauseManager.Instance.changePause(true);
            done = true;
        });

        while (done == false)
        {
            yield return null;
        }




        //タイマーシーンを立ち上げる
        op = SceneManager.LoadSceneAsync("TimerScene", LoadSceneMode.Additive);

        // Waits for the TimerManager singleton, not for op, because setMode needs that instance.
        while (TimerManager.Instance == null)
        {
            yield return null;
        }

        TimerManager.Instance.setMode(InterfaceManager.Instance.gameMode);

        // Modes not listed get the timer but no run manager.
        switch (InterfaceManager.Instance.gameMode)
        {
            case InterfaceManager.GameMode.SpeedRun:

                while (SpeedRunManager.Instance == null)
                {
                    yield return null;
                }

                SpeedRunManager.Instance.inputData(w);
                break;

            case InterfaceManager.GameMode.Coin:

                while (CoinManager.Instance == null)
                {
                    yield return null;
                }

                CoinManager.Instance.run(w);
                break;

            case InterfaceManager.GameMode.FullRun:

                while (FullRunManager.Instance == null)
                {
                    yield return null;
                }

                FullRunManager.Instance.run();
                break;
        }

    }

    /// <summary>
    /// タイトルに戻る
    /// </summary>
    public void backTitle()
    {


        // The world is erased before the helper scenes it depends on are unloaded.
        eraseWorld();

        if (TutorialManager.Instance != null)
        {
            TutorialManager.Instance.play(TutorialManager.Index.Exit, 0);
        }


        if (PauseButtonManager.Instance != null)
        {
            SceneManager.UnloadScene("PhonePauseButtonScene");
        }

        if (ControllerTouchManager.Instance != null)
        {
            SceneManager.UnloadScene("PlayerControllerScene");
        }

        if (StageStatusManager.Instance != null)
        {
            SceneManager.UnloadScene("StageStatusScene");
        }


        //メインシーンを解除して、Titleにすげ替える
        SceneManager.UnloadScene("MainScene");
        // MainScene, which holds this object, is unloaded first, and TitleScene is then loaded
        // additively.
        SceneManager.LoadScene("TitleScene", LoadSceneMode.Additive);
    }

}
