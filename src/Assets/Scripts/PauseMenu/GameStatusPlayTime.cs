/*
 * Fills the status screen's stats. Deaths and "collected / max" rainbow pieces are written once in
 * Start. Play time is rewritten every frame as a formatted frame count.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameStatusPlayTime : MonoBehaviour
{
    [SerializeField]
    private Text playTime;
    [SerializeField]
    private Text deathCount;
    [SerializeField]
    private Text pieceCount;

    private SaveDataManager.GameData save;
	// Use this for initialization
	void Start ()
    {
        save = SaveDataManager.Instance.getGameData();
        deathCount.text = SaveDataManager.Instance.getGameData().deathCount.ToString();
        pieceCount.text = $"{RainbowPieceMaster.getNowPiece()} / {RainbowPieceMaster.PIECE_MAX}";
    }
	
	// Update is called once per frame
	void Update ()
    {
        playTime.text = PlayTimeManager.getTimeWithString(save.playTime);
    }
}
