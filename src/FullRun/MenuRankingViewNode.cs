/*
 * Fills one ranking row's rank, name and time texts in one of three ways: from a server record,
 * from the local player's own record, or as an empty row showing only its rank.
 */
using UnityEngine;
using UnityEngine.UI;
using NCMB;

public class MenuRankingViewNode : MonoBehaviour
{
    [SerializeField]
    Text rankText;
    [SerializeField]
    Text nameText;
    [SerializeField]
    Text timeText;

    public void inputData(WorldObject.World w ,int rank, NCMBObject obj)
    {
        rankText.text = rank.ToString();
        inputScore(obj);
        // The row turns green when the record's object id equals the id saved for this world,
        // marking the player's own entry.
        Color col = SaveDataManager.Instance.getBaseData().getObjectID(w) == obj.ObjectId ? Color.green : Color.white;
        rankText.color = col;
        nameText.color = col;
        timeText.color = col;
    }

    public void inputPlayerData(WorldObject.World w, int score, NCMBObject[] list)
    {
        string id = SaveDataManager.Instance.getBaseData().getObjectID(w);
        // With no saved id, or with a score at or above 50000000, only the name is shown, with
        // dashes for rank and time.
        if(id == null || score >= 50000000)
        {
            rankText.text = "-";
            nameText.text = SaveDataManager.Instance.getBaseData().playerName;
            timeText.text = "-";
        }
        else
        {
            rankText.text = "-";

            PlayTimeManager.PlayTime pt = new PlayTimeManager.PlayTime();
            PlayTimeManager.transIntToTime(pt, score);
            nameText.text = SaveDataManager.Instance.getBaseData().playerName;
            timeText.text = string.Format("{0}:{1:D2} ({2}F)", pt.minute, pt.sec, score);
            // The rank is the 1-based position of the saved id in the fetched list; if the id is
            // not in the list, the rank stays "-".
            for (int a = 0; a < list.Length; a++)
            {
                if (list[a].ObjectId == id)
                {
                    rankText.text = (a + 1).ToString();
                    break;
                }
            }
        }
        Color col = Color.green;
        rankText.color = col;
        nameText.color = col;
        timeText.color = col;
    }

    private void inputScore(NCMBObject obj)
    {
        PlayTimeManager.PlayTime pt = new PlayTimeManager.PlayTime();
        // Score is read as text and parsed. The time text shows minutes, two-digit seconds and the
        // raw score, so minute 3, second 7 and score S read "3:07 (SF)".
        int score = int.Parse(obj["Score"].ToString());
        PlayTimeManager.transIntToTime(pt , score);
        nameText.text = obj["PlayerName"].ToString();
        timeText.text = string.Format("{0}:{1:D2} ({2}F)", pt.minute, pt.sec, score);
    }

    public void inputEmpty(int rank)
    {
        rankText.text = rank.ToString();
        nameText.text = "-";
        timeText.text = "-";
        Color col = Color.white;
        rankText.color = col;
        nameText.color = col;
        timeText.color = col;
    }
}
