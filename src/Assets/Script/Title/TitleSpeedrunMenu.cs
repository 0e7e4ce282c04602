/*
 * Lists the seven worlds plus ranking and return entries for speed-run mode. For the selected
 * world it shows the reference best time, the player's time, the rank and the world name. up()
 * handles vertical moves between the world row, Ranking and Return, and refreshes the panel
 * whenever the index changes. Choosing a world first selects it and starts only when it is already
 * selected. run then fades out, loads MainScene and TimerScene, switches the world, passes the
 * world to SpeedRunManager and unloads TitleScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleSpeedrunMenu : MenuManagerBase
{
    /// <summary>
    /// カーソルに反応して切り替わる
    /// </summary>
    public enum Page
    {
        Blue,
        Purple,
        Red,
        Yellow,
        Green,
        Sky,
        Black,
        Ranking,
        Return,
    }

    [SerializeField]
    private Text textRapTime, textYourTime, textPiece, textRank, stageName;
    [SerializeField]
    private Text congraturationText;
    [SerializeField]
    private GameObject scoreObj;

    /// <summary>
    /// Highlight box that is moved onto the selected world item.
    /// </summary>
    [SerializeField]
    private BoxCursor boxCursor;

    private bool inputed;//押した
    /// <summary>
    /// Starts at -1, which no index matches, so the first up() call always fills the score panel.
    /// </summary>
    private int backCursor = -1;//カーソル位置バックアップ

    public override void nowDraw()
    {
        base.nowDraw();

        TitleUpdate.Instance.logoEnable(false);

        // Places the highlight box on the first world item each time the menu is drawn.
        if (boxCursor != null)
        {
            boxCursor.setForcus(menus[0].transform.GetComponent<RectTransform>(), false);
        }
    }

    /// <summary>
    /// ボタン入力用
    /// </summary>
    public override void up()
    {
        base.up();

        // Up moves from Ranking to the first world and from Return to Ranking. From a world item
        // it does nothing.
        if (KeyConfig.GetAxisRaw("Vertical") >= 0.5f)
        {
            if (!inputed)
            {
                inputed = true;
                if(getNowIndex() == (int)Page.Ranking)
                {
                    cursor(0);
                }
                else if(getNowIndex() == (int)Page.Return)
                {
                    cursor((int)Page.Ranking);
                }
            }
        }
        else if (KeyConfig.GetAxisRaw("Vertical") <= -0.5f)
        {
            // Down moves from any world item to Ranking and from Ranking to Return, and stays put
            // on Return. Example: with the cursor on Red, a push down goes to Ranking; after
            // releasing, another push goes to Return.
            if (!inputed)
            {
                inputed = true;
                if (getNowIndex() == (int)Page.Ranking)
                {
                    cursor((int)Page.Return);
                }
                else if(getNowIndex() == (int)Page.Return)
                {
                }
                else
                {
                    cursor((int)Page.Ranking);
                }
                
            }
        }
        else
        {
            // Releasing the stick re-arms the latch, so the next push moves the cursor again.
            inputed = false;
        }

        if (getNowIndex() != backCursor)
        {
            updateTime((Page)getNowIndex());
            backCursor = getNowIndex();
        }
    }

    /// <summary>
    /// いろいろ更新
    /// </summary>
    private void updateTime(Page p)
    {
        // Ranking and Return have no world, so both hide the score panel. World names are parsed
        // into WorldObject.World without ignoring case and must match its members exactly.
        if (p != Page.Return && p != Page.Ranking)
        {
            //表示
            if (!scoreObj.activeSelf)
            {
                scoreObj.SetActive(true);
            }

            //ワールド設定
            WorldObject.World w = (WorldObject.World)System.Enum.Parse(typeof(WorldObject.World), p.ToString());

            SaveDataManager.RecordData.SpeedRunData spR = SaveDataManager.Instance.getRecordData().getSpeedRun(w);

            PlayTimeManager.PlayTime playTime = new PlayTimeManager.PlayTime();

            //各ワールドのレコードタイム取得
            PlayTimeManager.transIntToTime(playTime, SpeedRunBestTime.getBestTime(w));

            // The reference time from SpeedRunBestTime is shown only when its hour part is below
            // 24; otherwise it shows -:--.
            textRapTime.text = (playTime.hour < 24) ? string.Format("{0}:{1:D2}", playTime.minute, playTime.sec) : "-:--";

            PlayTimeManager.transIntToTime(playTime, spR.time);

            // The player's time is shown only when its minutes are below 10, so 4 minutes 7
            // seconds reads 4:07; anything else shows -:--.
            textYourTime.text = (playTime.minute < 10) ? string.Format("{0}:{1:D2}", playTime.minute, playTime.sec) : "-:--";

            // The congratulation text is hidden first and re-enabled only for rank S.
            congraturationText.enabled = false;

            // ranks 0, 1, 2 and 3 map to S, A, B and C; any other value leaves the rank text
            // empty.
            switch (spR.ranks)
            {
                case 0:
                    textRank.text = "S";
                    congraturationText.enabled = true;
                    break;
                case 1:
                    textRank.text = "A";
                    break;
                case 2:
                    textRank.text = "B";
                    break;
                case 3:
                    textRank.text = "C";
                    break;
                default:
                    textRank.text = string.Empty;
                    break;
            }


            stageName.text = LanguageManager.Instance.getWorldNameArray()[p.ToString()];
        }
        else
        {
            stageName.text = string.Empty;
            scoreObj.SetActive(false);
        }
    }

    /// <summary>
    /// 選択結果
    /// </summary>
    /// <param name="no"></param>
    public override void choosed(int no)
    {
        base.choosed(no);

        switch ((Page)no)
        {
            case Page.Blue:
            case Page.Purple:
            case Page.Red:
            case Page.Yellow:
            case Page.Green:
            case Page.Sky:
            case Page.Black:
                {
                    // Only an already selected world starts the run. Any other world is made
                    // current, its panel is refreshed and the highlight is moved onto it, so it
                    // needs a second choice to start.
                    if(getNowIndex() == no)
                    {
                        TouchBlockManager.blockOn(true);
                        StartCoroutine(run((Page)no));
                    }
                    else
                    {
                        setNowIndex(no);
                        updateTime((Page)no);
                        boxCursor.setForcus(menus[no].transform.GetComponent<RectTransform>(),true);
                    }
                }
                break;
            case Page.Ranking:
                {
                    // RankingScene is loaded additively over the title scene.
                    SceneManager.LoadScene("RankingScene", LoadSceneMode.Additive);
                }
                break;
            case Page.Return:
                cansel();
                break;
        }
    }

    public override void cansel()
    {
        TitleUpdate.Instance.logoEnable(true);
        base.cansel();
    }

    /// <summary>
    /// 画面遷移
    /// </summary>
    /// <param name="page"></param>
    /// <returns></returns>
    private IEnumerator run(Page page)
    {
        running = false;
        // Alpha falls from 1 by 0.02 per frame, about 50 frames, and is clamped at 0.
        float cnt = 1.0f;
        while (cnt > 0)
        {
            cnt -= 0.02f;
            if (cnt < 0) { cnt = 0; }
            TitleUpdate.Instance.canvasGroup.alpha = cnt;
            yield return null;
        }

        InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.SpeedRun;

        // The mode is set and SaveDataManager.resetTime is called before MainScene loads.
        SaveDataManager.Instance.resetTime();

        AsyncOperation async = null;

        //メインシーン
        async = SceneManager.LoadSceneAsync("MainScene", LoadSceneMode.Additive);
        while (!async.isDone)
        {
            yield return null;
        }

        bool call = false;
        WorldObject.World world = (WorldObject.World)System.Enum.Parse(typeof(WorldObject.World), page.ToString(), true);
        // The callback pauses play and sets call, which the loop below waits on.
        MainScStart.Instance.changeWorld(world, 0, () =>
        {
            PauseManager.Instance.changePause(true);
            call = true;
        });

        while (!call)
        {
            yield return null;
        }

        // TimerScene is loaded only when no SpeedRunManager exists, and its timer is then put in
        // speed-run mode.
        if (SpeedRunManager.Instance == null)
        {
            async = SceneManager.LoadSceneAsync("TimerScene", LoadSceneMode.Additive);
            while (!async.isDone)
            {
                yield return null;
            }
            TimerManager.Instance.setMode(InterfaceManager.GameMode.SpeedRun);
        }

        if(SpeedRunManager.Instance == null)
        {
            yield return null;
        }
        // SpeedRunManager receives the world that MainScene was switched to.
        SpeedRunManager.Instance.inputData(world);

        // TitleScene is unloaded last, after the game scenes and managers have been set up.
        SceneManager.UnloadScene("TitleScene");
    }
}
