/*
 * A portal that sends the player to another world. When the player rides its circle and the mode's
 * input check passes, Update sets moving and starts run. run freezes the player and timers, zooms
 * the camera, fades the map canvas out, then hands over by mode. Story plays the clear screen and
 * changes world, FullRun advances to the next world, and SpeedRun finishes. Start colors and sizes
 * the warp particle and switches the portal off where it should not work. Update keeps the
 * particle's alpha in step with the map canvas.
 */
using UnityEngine;

using System.Collections;
public class GimicWorldChange : MonoBehaviour
{
    [SerializeField]
    private Color m_color = Color.white;

    [SerializeField]
    private WorldObject.World worldColor;
    [SerializeField]
    private int startPointID;
    [SerializeField]
    private bool goalPoint;
    private PolygonTable table;
    private GameObject particle;
    /// <summary>
    /// Renderers of particle children 0 and 1. Update recolors both every frame.
    /// </summary>
    private Renderer[] particleSystem = new Renderer[2];
    private bool moving;
    private bool change;
    private int xButtonID = -1;
    private void Start()
    {
        table = GetComponent<PolygonTable>();
        particle = ParticleManager.Instance.play(ParticleManager.ParticleType.Warp_Hall, transform.position, -1);
        particle.SetActive(false);
        ParticleSystem system = particle.transform.GetChild(0).GetComponent<ParticleSystem>();
        // Constant start size 6.75 for every particle, with the start color taken from m_color.
        var tempSize = new ParticleSystem.MinMaxCurve(6.75f);
        // パーティクルシステムのメインモジュールを取得して設定に適用している（パーティクルシステムの設定メニューがたくさん）
        // 他にStartColorとか変更可能
        ParticleSystem.MainModule mainModule = system.main;
        mainModule.startSize = tempSize;
        ParticleSystem.MinMaxGradient tempColor = new ParticleSystem.MinMaxGradient(m_color);
        mainModule.startColor = tempColor;
        particleSystem[0] = system.transform.GetComponent<Renderer>();
        particleSystem[1] = particle.transform.GetChild(1).transform.GetComponent<Renderer>();


        //ブラックワールドの場合の条件
        if (worldColor == WorldObject.World.Black)
        {
            var data = SaveDataManager.Instance;
            // The black portal needs Blue, Green, Sky, Purple and Yellow cleared; Red is not
            // checked. It also needs the blackPortalOpened flag.
            bool open = data.getWorld(WorldObject.World.Blue).worldCleared &&
                data.getWorld(WorldObject.World.Green).worldCleared &&
                data.getWorld(WorldObject.World.Sky).worldCleared &&
                data.getWorld(WorldObject.World.Purple).worldCleared &&
                data.getWorld(WorldObject.World.Yellow).worldCleared;
            if (open && !data.getGameData().blackPortalOpened)
            {
                open = false;
            }

            // Doubles the black portal's particle start size. A disabled component never runs
            // Update, so a closed black portal cannot be entered.
            system.startSize *= 2;
            enabled = open;
        }
        else if (InterfaceManager.Instance.gameMode != InterfaceManager.GameMode.Story && !goalPoint)
        {
            // Outside Story mode only goal portals stay active.
            enabled = false;
        }
        else if (InterfaceManager.Instance.gameMode == InterfaceManager.GameMode.Coin)
        {
            // In Coin mode even goal portals are disabled.
            enabled = false;
        }

    }

    private void Update()
    {
        if (particle != null)
        {
            // The particle alpha follows the map canvas, so it fades out together with the fade in
            // run.
            m_color.a = MainScStart.Instance.MapCanvas.alpha;
            particleSystem[0].material.color = m_color;
            particleSystem[1].material.color = m_color;
        }

        //移動中は無効
        if (moving) return;


        //ボタンデータ更新
        if (InterfaceManager.Instance.gameMode == InterfaceManager.GameMode.Story && change != table.RideOn)
        {
            // change holds the last ride state, so the X button and stage status open once on
            // boarding and close once on leaving. xButtonID remembers which button to close.
            if (table.RideOn)
            {
                xButtonID = XButtonManager.Instance.play(LanguageManager.Instance.getXkeyTextArray()["move"]);
                if (StageStatusManager.Instance != null)
                {
                    StageStatusManager.Instance.inputData(worldColor);
                }
            }
            else
            {
                XButtonManager.Instance.close(xButtonID);
                if (StageStatusManager.Instance != null)
                {
                    StageStatusManager.Instance.close();
                }
            }
            change = table.RideOn;
        }


        //移動処理
        if (table.RideOn && getCheck())
        {
            // moving makes Update return early from now on and makes getCheck refuse, so run is
            // started only once.
            moving = true;

            //入力無効
            if (ControllerTouchManager.Instance != null)
            {
                ControllerTouchManager.Instance.pause(true);
            }
            if (PauseButtonManager.Instance != null)
            {
                PauseButtonManager.Instance.enableButton(true);
            }
            XButtonManager.Instance.forceClose();
            if (StageStatusManager.Instance != null)
            {
                StageStatusManager.Instance.close();
            }
            StartCoroutine(run());
        }


        // The particle is shown only while the circle's vector object is enabled.
        if (particle != null && table.VectorObject.enabled != particle.activeSelf)
        {
            particle.SetActive(table.VectorObject.enabled);
        }

    }

    private IEnumerator run()
    {
        if (TimerManager.Instance != null)
        {
            TimerManager.Instance.timerStop();
        }

        //プレイヤーの停止
        PlayerUpdate player = PlayerUpdate.Instance;
        player.State = PlayerUpdate.STATE.STOP;

        //時間停止
        PlayTimeManager.Instance.watchEnable = false;


        //カメラ位置誘導
        GameCamera.Instance.setFixCamera(transform.position);
        GameCamera.Instance.CameraSpeed = 8f;
        GameCamera.Instance.destinationScale = 7;


        // 音量を下げる
        SoundManager.Instance.setVolume(0.0f, 1.0f);
        //背景色の更新

        float cnt = 1.0f;
        while (cnt > 0)
        {

            // The canvas and background particles fade from 1 to 0 in steps of 0.02, which takes
            // 50 frames.
            cnt -= 0.02f;
            if (cnt < 0) cnt = 0;
            //alpha値を変更してゲームの色が変わった感じを演出
            MainScStart.Instance.MapCanvas.alpha = cnt;

            //背景のパーティクルのアルファ値を変更
            if (BackGroundManager.Instance.getNode != null)
                BackGroundManager.Instance.getNode.setParticleAlpha(cnt);

            yield return null;
        }

        // The camera returns to normal speed, then a wait of about half a second in real frame
        // time follows the fade.
        GameCamera.Instance.CameraSpeed = 1f;

        cnt = 0.5f;
        while (cnt > 0)
        {
            cnt -= Time.deltaTime;
            yield return null;
        }

        //シーン遷移
        bool clear = false;
        // Story and FullRun set clear from their coroutine's callback, while SpeedRun is done at
        // once.
        switch (InterfaceManager.Instance.gameMode)
        {
            case InterfaceManager.GameMode.Story:
                StartCoroutine(drawClearScreen(() => { clear = true; }));
                break;
            case InterfaceManager.GameMode.SpeedRun:
                clear = true;
                break;
            case InterfaceManager.GameMode.FullRun:
                StartCoroutine(fullRunNext(() => { clear = true; }));
                break;
        }

        while (!clear)
        {
            yield return null;
        }
    }


    //入力チェック
    private bool getCheck()
    {
        if (moving) return false;

        switch (InterfaceManager.Instance.gameMode)
        {
            case InterfaceManager.GameMode.Story:
                // In Story mode the portal needs an X button push and no active pause.
                return (XButtonManager.Instance.pushCheck() && !PauseManager.Instance.getNowPause());
            case InterfaceManager.GameMode.SpeedRun:
                if (goalPoint)
                {
                    // This runs only while riding and before moving is set, so goal is reported
                    // from the first check that reaches it.
                    SpeedRunManager.Instance.goal();
                }
                return goalPoint;
            case InterfaceManager.GameMode.FullRun:
                return goalPoint;
            default:
                return true;
        }

    }

    private void OnDestroy()
    {
        if (particle != null)
        {
            Destroy(particle);
        }
    }


    private IEnumerator fullRunNext(UnityEngine.Events.UnityAction call)
    {

        // The run order is Blue, Green, Yellow, Red, Sky, Purple, Black. From Black,
        // FullRunManager.goal is called and call is not invoked.
        WorldObject.World nextWorld = WorldObject.World.Blue;
        bool end = false;
        yield return null;
        switch (InterfaceManager.Instance.nowWorld)
        {
            case WorldObject.World.Blue:
                nextWorld = WorldObject.World.Green;
                break;
            case WorldObject.World.Green:
                nextWorld = WorldObject.World.Yellow;
                break;
            case WorldObject.World.Yellow:
                nextWorld = WorldObject.World.Red;
                break;
            case WorldObject.World.Red:
                nextWorld = WorldObject.World.Sky;
                break;
            case WorldObject.World.Sky:
                nextWorld = WorldObject.World.Purple;
                break;
            case WorldObject.World.Purple:
                nextWorld = WorldObject.World.Black;
                break;
            case WorldObject.World.Black:
                end = true;
                break;
        }


        if (!end)
        {
            // After the world change the game is unpaused, the timer restarts and run is released.
            MainScStart.Instance.changeWorld(nextWorld, 0, () =>
            {
                PauseManager.Instance.changePause(false);
                TimerManager.Instance.timerStart();
                call();
            });
        }
        else if (FullRunManager.Instance != null)
        {
            FullRunManager.Instance.goal();
        }
    }

    private IEnumerator drawClearScreen(UnityEngine.Events.UnityAction call)
    {
        //クリアーシーンに遷移ゲームにクリアー序章を入力
        if (goalPoint && InterfaceManager.Instance.nowWorld != WorldObject.World.Black && !SaveDataManager.Instance.getNowWorld().worldCleared)
        {

            //ファイル書き込み
            SaveDataManager.Instance.getNowWorld().worldCleared = true;
            // The cleared flag is saved before the clear scene loads. This happens only at a goal
            // outside the Black world whose world was not already cleared.
            SaveDataManager.Instance.save();


            // The clear scene is loaded additively and awaited. After run starts, the coroutine
            // waits until ClearSceneManager.Instance is gone.
            AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("StageClearScene", UnityEngine.SceneManagement.LoadSceneMode.Additive);
            while (!async.isDone)
            {
                yield return null;
            }

            //クリアーシーンの開始
            ClearSceneManager.Instance.run(null);

            while (ClearSceneManager.Instance != null) yield return null;
        }

        //ワールドを変更
        bool end = false;
        // The target world is built at startPointID. The background transition runs over 1 second
        // and is awaited, and then updateWorld calls back into run.
        MainScStart.Instance.setUpWorld(worldColor, startPointID);
        BackGroundManager.Instance.worldUpdate(() => { end = true; }, 1f, worldColor);
        while (!end)
        {
            yield return null;
        }
        MainScStart.Instance.updateWorld(() => { call(); });
    }
}
