/*
 * Spawns rainbow piece prefabs at the anchors in pieceTable when the world starts. Nothing spawns
 * when the table is empty or the mode is FullRun or Coin. In SpeedRun every anchor gets a piece;
 * otherwise pieces already recorded in the current world's save data are skipped. Each piece's ID
 * is its table index, which ties it to its save flag.
 */
using UnityEngine;

/// <summary>
/// ゲット状況に応じて、にじのかけらを出す
/// </summary>
public class RainbowPieceManager : MonoBehaviour
{
    public static RainbowPieceManager Instance = null;

    [SerializeField]
    private Transform[] pieceTable;     //にじのかけらオブジェクトを収めている場所テーブル

    private void Awake()
    {
        Instance = this;        
    }

    private void Start()
    {
        //にじのかけらオブジェクトがテーブルされているか(そもそもここに来るシーンでは無いかというチェックも兼ねて)
        if (pieceTable == null || pieceTable.Length <= 0) { return; }

        if (InterfaceManager.Instance.gameMode == InterfaceManager.GameMode.FullRun) { return; }
        if (InterfaceManager.Instance.gameMode == InterfaceManager.GameMode.Coin) { return; }

        //テーブルの数だけ、かけらアクターをテーブルの位置に配置
        var nowWorldData = SaveDataManager.Instance.getNowWorld();

        for (int i = 0; i < pieceTable.Length; i++)
        {
            // Null anchors are skipped, but the index is kept, so IDs stay matched to table
            // positions.
            if(pieceTable[i] == null)
            {
                Debug.Log(i + "番目のカケラが見つかりません。ひょっとして消しちゃいました！？");
                continue;
            }

            //スピードランモードなら無条件に出す。
            if (InterfaceManager.Instance.gameMode == InterfaceManager.GameMode.SpeedRun)
            {

            }
            else
            {
                //既にゲットしているなら非表示に、そうでないなら出現
                if (nowWorldData.pieceTakenCheck(i) == true) { continue; }
            }

            var rainbow = PrefabCacheManager.Instance.getGimic(PrefabCacheManager.Gimic.RainbowPiece);
            var rainbow2 = GameObject.Instantiate(rainbow);

            var rainbowScript = rainbow2.transform.GetComponent<RainbowPiece>();

            // worldPositionStays false plus a zero local position puts the piece exactly on the
            // anchor.
            rainbowScript.transform.SetParent(pieceTable[i], false);
            rainbowScript.transform.localPosition = Vector2.zero;

            rainbowScript.setID(i);

        }
    }

    /// <summary>
    /// にじのかけらのカウントを取得する
    /// </summary>
    /// <returns></returns>
    public int getPieceMax()
    {
        // Counts table slots, null anchors included.
        if (pieceTable == null || pieceTable.Length <= 0) { return 0; }
        return pieceTable.Length;
    }

}
