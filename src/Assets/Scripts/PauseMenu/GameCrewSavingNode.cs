/*
 * Draws one crew entry. It looks up the name by "Name" plus the colour enum's name. If the world
 * is not cleared, the entry is greyed out, its tink is set to sleeping, the mouth is hidden,
 * "stop" plays and the crew1 text is shown. If it is cleared, the entry is tinted with the unit
 * colour, "talk" plays and the crew2 text is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCrewSavingNode : MonoBehaviour
{
    [SerializeField]
    private Image image;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Text clearText;
    [SerializeField]
    private PlayerTink tink;
    [SerializeField]
    private GameObject mouth;
    [SerializeField]
    private Animator anime;

    public void setClear(PlayerUpdate.UNIT_COLOR u ,bool clear)
    {
        Color c = PlayerBody.getUnitColor(u);
        nameText.text = LanguageManager.Instance.getCharaNameArray()["Name"+u.ToString()];
        if (!clear)
        {
            image.color = Color.gray;
            nameText.color = Color.gray;
            clearText.color = Color.gray;
            tink.init();
            tink.setStatus(PlayerTink.State.SLEEPING);
            mouth.SetActive(false);
            anime.Play("stop");
            clearText.text = LanguageManager.Instance.getStatusScreenArray()["crew1"];
        }
        else
        {
            image.color = c;
            nameText.color = c;
            // Lerp with t = 0 returns c unchanged, so the clear text gets the same colour as the
            // name.
            clearText.color = Color.Lerp(c, Color.black,0);
            anime.Play("talk");
            clearText.text = LanguageManager.Instance.getStatusScreenArray()["crew2"];
        }
    }
}
