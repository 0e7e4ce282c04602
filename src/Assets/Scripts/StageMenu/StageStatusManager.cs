/*
 * Fills the stage status panel for a world and plays its "open" animation. It rebuilds one heart
 * per rainbow piece by cloning a template; missing pieces get an empty sprite at alpha 0.31. It
 * then shows the cleared or uncleared badge tinted with the world's colour. The Black world uses
 * white and counts as cleared only when gameProgress is GAME_CLEAR; other worlds use their own
 * worldCleared flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StageStatusManager : MonoBehaviour
{
    [SerializeField]
    private Animator anime;
    [SerializeField]
    private Text stageName;
    [SerializeField]
    private GameObject baseHeart;
    [SerializeField]
    private Sprite emptyHeart;
    [SerializeField]
    private Image unClearObj;
    [SerializeField]
    private Image claerObj;
    [SerializeField]
    private Text clearedText;

    public static StageStatusManager Instance { get; set; }
    private List<GameObject> heartList = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }


    public void inputData(WorldObject.World w)
    {
        // Hides both badges first so that exactly one is shown again below.
        claerObj.gameObject.SetActive(false);
        unClearObj.gameObject.SetActive(false);
        bool[] isGet = RainbowPieceMaster.getWorldPiece(w);
        stageName.text = LanguageManager.Instance.getWorldNameArray()[w.ToString()];
        // Destroys the hearts from the previous call so that they do not pile up.
        foreach (GameObject go in heartList)
        {
            Destroy(go);
        }
        heartList.Clear();
        // A null piece array leaves the heart row empty.
        if (isGet != null)
        {
            for (int i = 0; i < isGet.Length; i++)
            {
                GameObject obj = Instantiate(baseHeart);
                // The clone is activated explicitly, so the template itself may stay inactive.
                obj.SetActive(true);
                // Passing false keeps the clone's local layout values under the template's parent.
                obj.transform.SetParent(baseHeart.transform.parent, false);
                heartList.Add(obj);
                if (!isGet[i])
                {
                    Image img = obj.transform.GetComponent<Image>();
                    img.sprite = emptyHeart;
                    img.color = new Color(1, 1, 1, 0.31f);
                }
            }
        }
        Color c = (w == WorldObject.World.Black) ? Color.white : PlayerBody.getUnitColor(w);
        if (clearCheck(w))
        {
            claerObj.color = c;
            claerObj.gameObject.SetActive(true);
            clearedText.enabled = true;
        }
        else
        {
            unClearObj.color = c;
            unClearObj.gameObject.SetActive(true);
            clearedText.enabled = false;
        }
        anime.Play("open");
    }

    public void close()
    {
        anime.Play("close");
    }

    private bool clearCheck(WorldObject.World w)
    {
        if(w != WorldObject.World.Black) { return SaveDataManager.Instance.getWorld(w).worldCleared; }
        return SaveDataManager.Instance.getGameData().gameProgress == SaveDataManager.GameProgress.GAME_CLEAR;
    }
}
