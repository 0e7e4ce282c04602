/*
 * Counts play time in frames, one per Update while watchEnable is true (false after Awake), into
 * the saved game data. The static helpers split a frame count at 60 frames per second into frames,
 * seconds, minutes and hours. For example, 219600 formats as "1:01:00". Awake reads
 * SaveDataManager.Instance, so that manager must already exist.
 */
using UnityEngine;

public class PlayTimeManager : MonoBehaviour
{
    public static PlayTimeManager Instance { get; set; }

    public class PlayTime
    {
        public int miliSec;
        public int sec;
        public int minute;
        public int hour;

        public void init()
        {
            miliSec = 0;
            sec = 0;
            minute = 0;
            hour = 0;
        }
    }

    SaveDataManager.GameData saveData;
    PlayTime playTime = new PlayTime();
    public bool watchEnable { get; set; }

    void Awake()
    {
        Instance = this;
        saveData = SaveDataManager.Instance.getGameData();
        watchEnable = false;
    }
        
    void Update()
    {
        if (!watchEnable) { return; }
        saveData.playTime++;
    }

    static public void transIntToTime(PlayTime p , int t)
    {
        // miliSec holds the frame within the current second, 0–59, not milliseconds.
        p.miliSec = (t) % 60;
        p.sec = (t / 60) % 60;
        p.minute = (t / 3600) % 60;
        // 216000 = 60 × 60 × 60 frames per hour. Hours are not wrapped.
        p.hour = t / 216000;
    }

    static public string getTimeWithString(int t)
    {
        return string.Format("{0}:{1:D2}:{2:D2}",t / 216000 ,(t / 3600) % 60, (t / 60) % 60);
    }

    static public string getTimeWithStringPoint(int t)
    {
        // The last field is (t % 60) / 6, a tenth-of-a-second digit from 0 to 9.
        return string.Format("{0}:{1:D2}:{2:D2}:{3}",t / 216000, (t /3600) % 60,(t/60) % 60,(t) % 60 / 6) ;
    }
}
