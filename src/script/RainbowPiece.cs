/*
 * Handles pickup of one rainbow piece that RainbowPieceManager placed and indexed with setID. On
 * first player contact in Normal mode, getUpdate records the piece in the current world's save
 * data, saves, hides the object, plays a hit effect, pauses the game and loads PieceTakenScene,
 * then runs RainbowGetLayer, whose end callback unpauses. In other modes the piece is only
 * deactivated and counted through SpeedRunManager when one exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// にじのかけら取得スクリプト
/// </summary>
public class RainbowPiece : MonoBehaviour
{

    [SerializeField]
    private GameObject thisObject;      //このオブジェクト自身

    /// <summary>
    /// Index into the world's piece table, and the key used for the save flag.
    /// </summary>
    private int ID;                 //にじのかけらのID

    private bool got = false;


    /// <summary>
    /// このかけらのIDをセットする
    /// </summary>
    /// <param name="in_ID">にじのかけらのID</param>
    public void setID(int in_ID)
    {
        ID = in_ID;  
    }    

    void OnTriggerEnter2D(Collider2D other)
    {
        // got is set only in the Normal path, and other modes rely on deactivation to stop further
        // triggers.
        if (got == false)
        {
            if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
            {
                if (InterfaceManager.Instance.gameMode == InterfaceManager.GameMode.Normal)
                {
                    StartCoroutine(getUpdate());
                }
                else
                {
                    transform.gameObject.SetActive(false);

                    if (SpeedRunManager.Instance != null)
                    {
                        SpeedRunManager.Instance.addPiece();
                    }
                }

            }             
        }        
    }

    /// <summary>
    /// 取得処理
    /// </summary>
    /// <returns></returns>
    private IEnumerator getUpdate()
    {
        //現在のワールドの取得フラグをONに            
        SaveDataManager.Instance.getNowWorld().getPiece(ID);

        //今取ったフラグをセーブ
        SaveDataManager.Instance.save();
        // The coroutine runs synchronously up to its first yield, so got is already true before
        // OnTriggerEnter2D returns.
        got = true;

        //見えなくする
        thisObject.SetActive(false);

        //取得エフェクトを表示
        ParticleManager.Instance.play(ParticleManager.ParticleType.Check_Hit, transform.position);

        //ポーズ発生
        PauseManager.Instance.changePause(true);

        //ピースゲットシーンを追加します。
        AsyncOperation ao = SceneManager.LoadSceneAsync("PieceTakenScene", LoadSceneMode.Additive);
        // Waits for the load so the layer's Awake has set RainbowGetLayer.Instance before it is
        // used.
        while (ao.isDone == false)
        {
            yield return null;
        }

        RainbowGetLayer.Instance.run(() =>
        {
            //解除
            PauseManager.Instance.changePause(false);
        });
        yield break;

    }

}
