/*
 * Lists the seven worlds plus a return entry for coin mode, and shows the saved record time and
 * world name for whichever world the cursor rests on. up() polls the vertical axis on each call
 * and refreshes the record panel whenever the cursor index changes. choosed() either backs out or
 * starts run. run fades the title canvas out, loads MainScene and TimerScene additively, switches
 * to the chosen world, hands it to CoinManager and finally unloads TitleScene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// コインモードを選んだ後のメニュー
/// </summary>
public class TitleCoinMenu : MenuManagerBase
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
        Return,
    }

    [SerializeField]
    private Text textYourTime, stageName;//過去の記録

    [SerializeField]
    private GameObject scoreObj;

    /// <summary>
    /// Latches a vertical push so that one tilt moves the cursor once; it clears only when the axis
    /// returns inside -0.5..0.5.
    /// </summary>
    private bool inputed;//押した
    /// <summary>
    /// Starts at -1, which no menu index matches, so the first up() call always fills the record
    /// panel.
    /// </summary>
    private int backCursor = -1;//カーソル位置バックアップ

    public override void nowDraw()
    {
        base.nowDraw();

        TitleUpdate.Instance.logoEnable(false);
    }

    /// <summary>
    /// ボタン入力用
    /// </summary>
    public override void up()
    {
        base.up();

        // Up jumps straight to the first world (Blue) and down jumps straight to Return, whatever
        // the current index is.
        if (KeyConfig.GetAxisRaw("Vertical") >= 0.5f)
        {
            if (!inputed)
            {
                inputed = true;
                cursor(0);
            }
        }
        else if (KeyConfig.GetAxisRaw("Vertical") <= -0.5f)
        {
            if (!inputed)
            {
                inputed = true;
                cursor((int)Page.Return);
            }
        }
        else
        {
            inputed = false;
        }

        // Comparing with the previous index limits updateTime to calls where the selection
        // actually changed.
        if (getNowIndex() != backCursor)
        {
            updateTime((Page)getNowIndex());
            backCursor = getNowIndex();
        }
    }

    /// <summary>
    /// これまでの最速クリアタイム更新
    /// </summary>
    private void updateTime(Page p)
    {
        // Return has no world, so it hides the panel instead of parsing. The Page names Blue
        // through Black are parsed as WorldObject.World names without ignoring case, so they must
        // keep matching exactly.
        if (p != Page.Return)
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

            PlayTimeManager.transIntToTime(playTime, spR.time);

            // Stored times at or above 5000000 show as -:--. Smaller ones show minutes and
            // zero-padded seconds, so 3 minutes 5 seconds reads 3:05.
            textYourTime.text = (spR.time < 5000000) ? string.Format("{0}:{1:D2}", playTime.minute, playTime.sec) : "-:--";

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
                    // Touch input is blocked before the coroutine starts, during the fade and the
                    // scene loads.
                    TouchBlockManager.blockOn(true);
                    StartCoroutine(run((Page)no));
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
        // Clears the base running flag, then fades the title canvas from 1 to 0 in steps of 0.02
        // per frame (about 50 frames), clamping so alpha never goes below 0.
        running = false;
        float cnt = 1.0f;
        while (cnt > 0)
        {
            cnt -= 0.02f;
            if (cnt < 0) { cnt = 0; }
            TitleUpdate.Instance.canvasGroup.alpha = cnt;
            yield return null;
        }

        // The mode is set and SaveDataManager.resetTime is called before MainScene loads.
        InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.Coin;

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
        // changeWorld reports completion through the callback, which pauses play and sets call;
        // the loop below waits frame by frame for it.
        MainScStart.Instance.changeWorld(world, 0, () =>
        {
            PauseManager.Instance.changePause(true);
            call = true;
        });

        while (!call)
        {
            yield return null;
        }

        // TimerScene is loaded only when no SpeedRunManager exists yet, and its timer is put in
        // coin mode once loading has finished.
        if (SpeedRunManager.Instance == null)
        {
            async = SceneManager.LoadSceneAsync("TimerScene", LoadSceneMode.Additive);
            while (!async.isDone)
            {
                yield return null;
            }
            TimerManager.Instance.setMode(InterfaceManager.GameMode.Coin);
        }

        if(CoinManager.Instance == null)
        {
            yield return null;
        }
        // CoinManager receives the same world that MainScene was switched to.
        CoinManager.Instance.run(world);

        // TitleScene is unloaded last, after the game scenes and managers have been set up.
        SceneManager.UnloadScene("TitleScene");
    }
}
