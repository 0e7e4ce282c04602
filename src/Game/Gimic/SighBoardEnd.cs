using UnityEngine;

/// <summary>
/// Stays active only once game progress is GAME_CLEAR. Otherwise it deactivates itself in Start.
/// </summary>
public class SighBoardEnd : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        //最後の言葉
        if(SaveDataManager.Instance.getGameData().gameProgress != SaveDataManager.GameProgress.GAME_CLEAR)
        {
            transform.gameObject.SetActive(false);
        }
    }

}
