/*
 * Root of one world. Awake hides it. ini then records which world it is and the start point,
 * activates it and places the player on a checkpoint. ini also saves that checkpoint, snaps the
 * camera to the player's ride object and switches the player to camera mode. While the world is
 * active, each Update asks every listed AreaObject to refresh its visibility. Static helpers map
 * between World and the player's UNIT_COLOR.
 */
using UnityEngine;

public class WorldObject : MonoBehaviour
{
    public enum World
    {
        Center = 0,
        Red = 1,
        Yellow = 2,
        Green = 3,
        Sky = 4,
        Blue = 5,
        Purple = 6,
        Black = 7,
        RoadToEnd = 8,
        SpeedRunRoom = 10,
        DebugArea = 9
    }

    public World thisWorld { get; set; }

    public int startPointID { get; set; }

    [SerializeField]
    private GimicCheckPoint[] startDefault;

    [SerializeField]
    private Transform checkPointsTable;

    private GimicCheckPoint[] checkPoints;

    [SerializeField]
    private AreaObject[] areaObjects;

    [SerializeField]
    private SoundLibrary.BGM stageBGM = SoundLibrary.BGM.ocean;

    public AreaObject[] getAreaObjects()
    {
        return areaObjects;
    }

    void Awake()
    {
        gameObject.SetActive(false);

        // -1 means "use the saved checkpoint" in loadCheckPoint.
        startPointID = -1;

        checkPoints = checkPointsTable.GetComponentsInChildren<GimicCheckPoint>();
    }

    public void ini(World in_world, int in_startPoint)
    {
        thisWorld = in_world;
        startPointID = in_startPoint;


        gameObject.SetActive(true);
        // The checkpoints are collected again after activation, since GetComponentsInChildren
        // skips inactive objects by default.
        checkPoints = checkPointsTable.GetComponentsInChildren<GimicCheckPoint>();

        // loadCheckPoint must run first, because the checkpoint save and the camera snap use the
        // ride object and CheckPoint it sets.
        loadCheckPoint();

        PlayerUpdate.Instance.CheckPoint.save();

        GameCamera.Instance.forceSetPosition(PlayerUpdate.Instance.getRideObj().transform.position);

        PlayerUpdate.Instance.setCameraMode();
    }

    /// <summary>
    /// カメラから一番近い場所にあるエリアのオブジェクトをアクティブにする
    /// </summary>
    void Update()
    {
        foreach(var a in areaObjects)
        {
            a.isIntoThisArea();
        }
    }

    /// <summary>
    /// リスポーンリストから復活地点にセットする
    /// </summary>
    private void loadCheckPoint()
    {
        if (startDefault == null)
        {
            Debug.LogWarning("初期スタート地点(startDefault)が設定されていません。完成版は絶対に設定してください。");
        }

        SaveDataManager.WorldData data = SaveDataManager.Instance.getWorld(thisWorld);

        // With no explicit start point, the saved checkpointID is used, and an out-of-range ID
        // falls back to 0: an ID of 5 with three checkpoints starts at checkpoint 0. Only this
        // branch also sets circlePos.x.
        if (startPointID < 0)
        {
            int startCheckPoint = SaveDataManager.Instance.getGameData().checkPointID;

            if (startCheckPoint >= checkPoints.Length)
            {
                startCheckPoint = 0;
            }

            GimicCheckPoint c = checkPoints[startCheckPoint];
            PlayerUpdate.Instance.setRideObj(c.Circle);
            PlayerUpdate.Instance.transform.localPosition = c.Circle.getLineRect(c.Pos.x);
            PlayerUpdate.Instance.CheckPoint = c;
            PlayerUpdate.Instance.circlePos.x = c.Pos.x;
        }
        else if (startDefault != null)
        {
            int startCheckPoint = startPointID;

            if (startCheckPoint >= checkPoints.Length)
            {
                startCheckPoint = 0;
            }

            GimicCheckPoint c = checkPoints[startCheckPoint];
            PlayerUpdate.Instance.setRideObj(c.Circle);
            PlayerUpdate.Instance.transform.localPosition = c.Circle.getLineRect(c.Pos.x);
            PlayerUpdate.Instance.CheckPoint = c;
        } 
        else
        {
            Debug.LogError("初期スタート地点(startDefault)を設定してください");
        }

        PlayerUpdate.Instance.ini();
    }

    public static World color2World(PlayerUpdate.UNIT_COLOR u)
    {
        // WHITE maps to Center, and each other colour maps to the world of the same name. Any
        // other value is logged and mapped to Black.
        switch (u)
        {
            case PlayerUpdate.UNIT_COLOR.WHITE:
                return World.Center;
            case PlayerUpdate.UNIT_COLOR.RED:
                return World.Red;
            case PlayerUpdate.UNIT_COLOR.YELLOW:
                return World.Yellow;
            case PlayerUpdate.UNIT_COLOR.GREEN:
                return World.Green;
            case PlayerUpdate.UNIT_COLOR.SKY:
                return World.Sky;
            case PlayerUpdate.UNIT_COLOR.BLUE:
                return World.Blue;
            case PlayerUpdate.UNIT_COLOR.PURPLE:
                return World.Purple;
            default:
                Debug.Log(u.ToString()+"を感知しました。起こり得ない挙動です");
                return World.Black;
        }
    }

    public static PlayerUpdate.UNIT_COLOR world2Color(World u)
    {
        // This is the inverse of color2World. Black, RoadToEnd, SpeedRunRoom and DebugArea are
        // logged and map to BLACK.
        switch (u)
        {
            case World.Center:
                return PlayerUpdate.UNIT_COLOR.WHITE;
            case World.Red:
                return PlayerUpdate.UNIT_COLOR.RED;
            case World.Yellow:
                return PlayerUpdate.UNIT_COLOR.YELLOW;
            case World.Green:
                return PlayerUpdate.UNIT_COLOR.GREEN;
            case World.Sky:
                return PlayerUpdate.UNIT_COLOR.SKY;
            case World.Blue:
                return PlayerUpdate.UNIT_COLOR.BLUE;
            case World.Purple:
                return PlayerUpdate.UNIT_COLOR.PURPLE;
            default:
                Debug.Log(u.ToString() + "を感知しました。起こり得ない挙動です");
                return PlayerUpdate.UNIT_COLOR.BLACK;
        }
    }

    public SoundLibrary.BGM getBGM()
    {
        return stageBGM;
    }
}
