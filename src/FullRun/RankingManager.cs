/*
 * Uploads and reads speed-run records on an NCMB class that stores records by stage name and
 * object id. sendData finds the player's record by the object id saved for the world. If none
 * matches, it creates one and stores the new id locally; otherwise it updates the record when
 * needed. getRankingData lists a stage's records, lowest score first. Both report through the
 * given callback, with false or null on failure.
 */
using NCMB;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RankingManager : MonoBehaviour
{
    private NCMBObject[] rankingList;

    const int RANKING_MAX = 100;

    const string BOARD_NAME = "SpeedRunBoard_P";

    public void sendData(WorldObject.World w, UnityAction<bool> call)
    {
        // The game mode is switched to Story only while SaveDataManager.Instance is read and is
        // then restored, so the record data used below comes from the instance obtained under
        // Story mode.
        InterfaceManager.GameMode mode = InterfaceManager.Instance.gameMode;
        InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.Story;
        SaveDataManager save = SaveDataManager.Instance;
        InterfaceManager.Instance.gameMode = mode;

        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(BOARD_NAME);
        query.WhereEqualTo("StageName", w.ToString());
        if (save.getBaseData().getObjectID(w) != null)
        {
            query.WhereEqualTo("objectId", save.getBaseData().getObjectID(w));
        }
        else
        {
            // Without a saved id, the filter uses a fixed literal id; any empty result leads to
            // creating a new record.
            query.WhereEqualTo("objectId", "A");
        }

        query.FindAsync((List<NCMBObject> objList, NCMBException e) =>
        {
            if (e == null)
            {
                if(objList.Count == 0)
                {
                    NCMBObject sender = new NCMBObject(BOARD_NAME);
                    sender["StageName"] = w.ToString();
                    sender["PlayerName"] = save.getBaseData().playerName;
                    if(w == WorldObject.World.RoadToEnd)
                    {
                        sender["Score"] = save.getRecordData().fullRunRecord;
                    }
                    else
                    {
                        sender["Score"] = save.getRecordData().getSpeedRun(w).time;
                    }
                    sender.SaveAsync((NCMBException error) =>
                    {
                        if(error == null)
                        {
                            // The id the server assigned is saved locally, so later calls find and
                            // update this record.
                            if(save.getBaseData().getObjectID(w) != sender.ObjectId)
                            {
                                save.getBaseData().setObjectID(w, sender.ObjectId.ToString());
                                save.save();
                            }
                            call(true);
                        }
                        else
                        {
                            call(false);
                        }
                    });
                }
                else
                {
                    int score = System.Convert.ToInt32(objList[0]["Score"]);
                    int yourScore;
                    if(w == WorldObject.World.RoadToEnd)
                    {
                        yourScore = save.getRecordData().fullRunRecord;
                    }
                    else
                    {
                        yourScore = save.getRecordData().getSpeedRun(w).time;
                    }

                    // A lower local time or a changed name triggers an update that writes both the
                    // current time and the current name; otherwise nothing is sent and success is
                    // reported.
                    if(yourScore < score || objList[0]["PlayerName"].ToString() != save.getBaseData().playerName)
                    {
                        objList[0]["Score"] = yourScore;
                        objList[0]["PlayerName"] = save.getBaseData().playerName;
                        objList[0].SaveAsync((NCMBException error) =>
                        {
                            if (error == null)
                            {
                                call(true);
                            }
                            else
                            {
                                call(false);
                            }
                        });
                    }
                    else
                    {
                        call(true);
                    }
                }
            }
            else
            {
                call(false);
            }
        });
    }

    public void getRankingData(WorldObject.World w, UnityAction<NCMBObject[]> call)
    {
        NCMBQuery<NCMBObject> query = new NCMBQuery<NCMBObject>(BOARD_NAME);
        query.WhereEqualTo("StageName", w.ToString());
        // Lower scores rank first, equal scores put the most recently updated record first, and at
        // most RANKING_MAX records come back.
        query.OrderByAscending("Score");
        query.AddDescendingOrder("updateDate");
        query.Limit = RANKING_MAX;

        query.FindAsync((List<NCMBObject> objList, NCMBException e) =>
        {
            if (e == null)
            {
                call(objList.ToArray());
            }
            else
            {
                call(null);
            }
        });
    }

    void Awake()
    {
        // The last RankingManager to wake becomes Instance.
        Instance = this;
    }

    public static RankingManager Instance { get; set; }
}
