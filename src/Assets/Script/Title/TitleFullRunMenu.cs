/*
 * Shows the saved full-run record and offers start, ranking and return. Starting fades the title
 * canvas out, loads MainScene additively and opens the Blue world. It then loads TimerScene when
 * no SpeedRunManager exists, starts FullRunManager and unloads TitleScene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleFullRunMenu : MenuManagerBase
{
    private enum Page
    {
        START,
        RANKING,
        RETURN,
    }

    [SerializeField]
    private Text recordTime;

    public override void init()
    {
        base.init();

        int time = SaveDataManager.Instance.getRecordData().fullRunRecord;
        // Records at or above 50000000 show as --:--. Smaller ones are converted into minutes and
        // zero-padded seconds.
        if (time >= 50000000)
        {
            recordTime.text = "--:--";
        }
        else
        {
            PlayTimeManager.PlayTime playTime = new PlayTimeManager.PlayTime();
            PlayTimeManager.transIntToTime(playTime, time);
            recordTime.text = string.Format("{0}:{1:D2}", playTime.minute, playTime.sec);
        }
    }

    public override void choosed(int no)
    {
        base.choosed(no);

        switch ((Page)no)
        {
            case Page.START:
                TouchBlockManager.blockOn(true);
                StartCoroutine(run());
                break;
            case Page.RANKING:
                {
                    // RankingScene is loaded additively, so the title scene stays loaded
                    // underneath it.
                    SceneManager.LoadScene("RankingScene", LoadSceneMode.Additive);
                }
                break;
            case Page.RETURN:
                cansel();
                break;
        }
    }

    public override void nowDraw()
    {
        base.nowDraw();

        TitleUpdate.Instance.logoEnable(false);
    }

    public override void cansel()
    {
        base.cansel();

        TitleUpdate.Instance.logoEnable(true);
    }

    private IEnumerator run()
    {
        running = false;
        // Same fade as the other title menus: alpha drops by 0.02 per frame, about 50 frames, and
        // is clamped at 0.
        float cnt = 1.0f;
        while (cnt > 0)
        {
            cnt -= 0.02f;
            if (cnt < 0) { cnt = 0; }
            TitleUpdate.Instance.canvasGroup.alpha = cnt;
            yield return null;
        }

        InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.FullRun;

        AsyncOperation async = null;

        //メインシーン
        async = SceneManager.LoadSceneAsync("MainScene", LoadSceneMode.Additive);
        while (!async.isDone)
        {
            yield return null;
        }

        bool call = false;
        // A full run always begins in the Blue world. Here the callback only signals completion;
        // unlike the coin and speed-run menus, it does not pause play.
        MainScStart.Instance.changeWorld(WorldObject.World.Blue, 0, () =>
        {
            call = true;
        });
        while (!call)
        {
            yield return null;
        }

        // TimerScene is loaded only when no SpeedRunManager is present, and its timer is then put
        // in full-run mode.
        if (SpeedRunManager.Instance == null)
        {
            async = SceneManager.LoadSceneAsync("TimerScene", LoadSceneMode.Additive);
            while (!async.isDone)
            {
                yield return null;
            }
            TimerManager.Instance.setMode(InterfaceManager.GameMode.FullRun);
        }

        if(FullRunManager.Instance == null)
        {
            yield return null;
        }

        FullRunManager.Instance.run();

        // TitleScene is unloaded only after FullRunManager has been started.
        SceneManager.UnloadScene("TitleScene");
    }
}
