/*
 * Drives the title screen. It registers itself as Instance, starts the title music, closes the X
 * button and unloads TimerScene when present, then fades in. The fade first waits about one second
 * and pushes the title menu. It then announces newly unlocked modes and a review request one
 * dialog at a time before the canvas appears. The other title menus use its canvasGroup for their
 * fade-outs and logoEnable to hide the logo while they are open.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class TitleUpdate : MonoBehaviour
{
    [SerializeField]
    private MenuManagerBase menu;//操作するメニュー

    [SerializeField]
    private CanvasGroup mainCanvas;

    [SerializeField]
    private Image logoImage;


    [SerializeField]
    private Text versionText;

    /// <summary>
    /// Exposes the main canvas group so the mode menus can fade it out before loading game scenes.
    /// </summary>
    public CanvasGroup canvasGroup { get { return mainCanvas; } }

    /// <summary>
    /// Set in Awake to the most recently awakened TitleUpdate.
    /// </summary>
    public static TitleUpdate Instance { get; set; }//変数保存用

    private void Awake()
    {
        Instance = this;

        // Titleの音楽を鳴らす
        SoundManager.Instance.play(SoundLibrary.BGM.ocean, 0);

        versionText.text ="Ver. "+Application.version;
    }

    private void Start()
    {
        InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.Story;

        if (XButtonManager.Instance != null)
        {
            XButtonManager.Instance.forceClose();
        }

        // When a TimerManager exists, TimerScene is unloaded before the title fades in.
        if(TimerManager.Instance != null)
        {
            SceneManager.UnloadScene("TimerScene");
        }
        

        // Alpha starts at 0 so that fadeIn can reveal the canvas.
        mainCanvas.alpha = 0;
        StartCoroutine(fadeIn());
    }

    /// <summary>
    /// 実行部分
    /// </summary>
    public void run()
    {

    }

    /// <summary>
    /// 初回起動画面へ(で動かして)
    /// </summary>
    public void initUpdate()
    {
        StartCoroutine(initFade());
    }

    /// <summary>
    /// 起動画面からフェードイン
    /// </summary>
    /// <returns></returns>
    private IEnumerator initFade()
    {
        // Fades in by 0.01 per frame (about 100 frames), then waits three seconds measured with
        // Time.deltaTime before disabling the menu object.
        float cnt = 0;
        mainCanvas.alpha = 0;
        while (cnt < 1.0f)
        {
            cnt += 0.01f;
            if (cnt >= 1.0f) { cnt = 1; }
            mainCanvas.alpha = cnt;
            yield return null;
        }

        cnt = 3;
        while (cnt > 0)
        {
            cnt -= Time.deltaTime;
            yield return null;
        }
        menu.gameObject.SetActive(false);//起動画面を無効にする
    }

    /// <summary>
    /// ロゴの表示非表示
    /// </summary>
    /// <param name="a"></param>
    public void logoEnable(bool a)
    {
        logoImage.enabled = a;
    }

    /// <summary>
    /// ツイッター
    /// </summary>
    public void openTwitter()
    {
        Application.OpenURL("https://twitter.com/example_account");
    }

    /// <summary>
    /// Waits about one second by summing Time.deltaTime before it touches the menu stack.
    /// </summary>
    private IEnumerator fadeIn()
    {
        float cnt = 0;
        while (cnt < 1.0f)
        {
            cnt += Time.deltaTime;
            yield return null;
        }

        cnt = 0;
        // The menu stack is reset and the title menu pushed before aleamCheck pushes any dialog
        // entries.
        MenuManager.Instance.reset();
        MenuManager.Instance.addMenu(menu);

        bool call = false;
        StartCoroutine(aleamCheck(() =>
        {
            call = true;
        }));

        // The canvas stays at its current alpha until every announcement has finished.
        while(!call)
        {
            yield return null;
        }

        // Alpha rises by 0.05 per frame, about 20 frames. A, B, a horizontal push or an inactive
        // menu jumps it straight to full.
        while (cnt < 1.0f)
        {
            if (KeyConfig.GetButtonDown("A") || KeyConfig.GetButtonDown("B") || Mathf.Abs(KeyConfig.GetAxis("Horizontal")) > 0.5f)
            {
                cnt = 1;
            }

            if(!menu.gameObject.activeSelf)
            {
                cnt = 1;
            }
            cnt += 0.05f;
            if (cnt > 1) { cnt = 1; }
            mainCanvas.alpha = cnt;
            yield return null;
        }
    }

    /// <summary>
    /// Each unlock is announced once: a dialog appears only when the mode is unlocked and its _A
    /// flag is still false, and that flag is set straight away. The wait loop after each check
    /// holds back the next dialog until the current one is closed.
    /// </summary>
    private IEnumerator aleamCheck(UnityAction call)
    {
        bool wa = true;

        if(!SaveDataManager.Instance.getRecordData().unlockedArchive_A && SaveDataManager.Instance.getRecordData().unlockedArchive)
        {
            wa = false;
            aleam(LanguageManager.Instance.getUIArray()["mode_unlock0"], () =>
            {
                wa = true;
            });
            SaveDataManager.Instance.getRecordData().unlockedArchive_A = true;
        }
        while(!wa)
        {
            yield return null;
        }

        if (!SaveDataManager.Instance.getRecordData().unlockedTimeAttack_A && SaveDataManager.Instance.getRecordData().unlockedTimeAttack)
        {
            wa = false;
            aleam(LanguageManager.Instance.getUIArray()["mode_unlock1"], () =>
            {
                wa = true;
            });
            SaveDataManager.Instance.getRecordData().unlockedTimeAttack_A = true;
        }
        while (!wa)
        {
            yield return null;
        }

        wa = true;
        if (!SaveDataManager.Instance.getRecordData().unlockedFullRun_A && SaveDataManager.Instance.getRecordData().unlockedFullRun)
        {
            wa = false;
            aleam(LanguageManager.Instance.getUIArray()["mode_unlock2"], () =>
            {
                wa = true;
            });
            SaveDataManager.Instance.getRecordData().unlockedFullRun_A = true;
        }
        while (!wa)
        {
            yield return null;
        }

        //レビュー
        if(SaveDataManager.Instance.getBaseData().isReview)
        {
            // The review request is shown once because isReview is cleared right after; it is not
            // waited on before call runs.
            drawReview();
            SaveDataManager.Instance.getBaseData().isReview = false;
        }

        // The _A and review flags are saved before the caller is released.
        SaveDataManager.Instance.save();
        call();

    }


    /// <summary>
    /// Plays the unlock jingle and pushes a null menu entry for the dialog. On close it pops that
    /// entry, unloads the dialog and then runs call if one was given.
    /// </summary>
    private void aleam(string text, UnityAction call)
    {
        SoundManager.Instance.play(SoundLibrary.SE.jingle_piece_get);
        MenuManager.Instance.addMenu(null);
        DialogManager.Instance.play(text, (dNo) =>
        {
            MenuManager.Instance.backMenu();
            DialogManager.Instance.unload();

            if (call != null)
            {
                call();
            }
        });
    }


    //PlayStoreの評価依頼
    public void drawReview()
    {
        MenuManager.Instance.addMenu(null);
        DialogManager.Instance.play(LanguageManager.Instance.getUIArray()["please_review2"], false, (dNo) =>
         {
             // Choice 0 opens the store page. After any choice the dialog's menu entry is popped
             // and the dialog is unloaded.
             if (dNo == 0)
             {
                 Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
             }
             else
             {

             }
             MenuManager.Instance.backMenu();
             DialogManager.Instance.unload();
         });
    }
}
