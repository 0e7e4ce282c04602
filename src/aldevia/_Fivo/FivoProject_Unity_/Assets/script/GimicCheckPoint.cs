/*
 * Attaches a checkpoint to a circle. When the player lands on the circle, the checkpoint becomes
 * the player's active one, writes its ID and the current world to the save data and takes the
 * player's colour. Start spawns the checkpoint image as a child and moves this object onto the
 * circle. Each frame the image's visibility follows the circle's VectorObject, and the active
 * checkpoint recolours itself whenever the player's colour differs. Activating a new checkpoint
 * turns the previous one's image white.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimicCheckPoint : MonoBehaviour {

    [SerializeField]
    int ID;

    public int number { get { return ID; } }

    [SerializeField] LineEarthBase circle;
    public LineEarthBase Circle { get { return circle; } }

    [SerializeField]
    Vector2 pos = Vector2.zero;


    [SerializeField]
    bool invisible;

    public Vector2 Pos { get { return pos; } }
    Image image;
    Color color;
    RectTransform thisObj;
    public PlayerUpdate.UNIT_COLOR unitColor { get; set; }
    public PlayerUpdate.MUKI saveRecter = PlayerUpdate.MUKI.RIGHT;
    public PlayerUpdate.MUKI Muki { get { return saveRecter; } }
    bool rode;
    /// <summary>
    /// Starts true so the anime(false) call in Start clears it. A later activation then finds it
    /// false and plays the particles and sound once.
    /// </summary>
    bool hitted = true;

	// Use this for initialization
	void Start () {

        // An x of zero or less is replaced by 0.5.
        if(pos.x <= 0)
        {
            pos.x = 0.5f;
        }

        var res = PrefabCacheManager.Instance.getGimic(PrefabCacheManager.Gimic.CheckPoint);

        var img = GameObject.Instantiate(res);

        img.transform.SetParent(transform,false);
        img.transform.localPosition = Vector2.zero;
        image = img.transform.GetComponent<Image>();
        if (invisible)
        {
            image.enabled = false;
        }
        color = Color.white;
        anime(false);
        unitColor = PlayerUpdate.UNIT_COLOR.COLOR_A;
        transform.position = circle.transform.position;
        transform.localEulerAngles = Vector3.zero;
    }

    // Update is called once per frame
    void Update () {

        // This is skipped for invisible checkpoints, so their image stays off.
        if (!invisible &&  circle.VectorObject.enabled != image.enabled)
        {
            image.enabled = circle.VectorObject.enabled;
        }


        if (circle.RideOn)
        {
            // rode makes a landing count once per stay. It clears when the player leaves, so the
            // next landing calls hit again.
            if (!rode)
            {
                rode = true;
                // Facing is forced right before hit records it, so a landing detected here always
                // saves RIGHT in saveRecter.
                PlayerUpdate.Instance.Muki = PlayerUpdate.MUKI.RIGHT;
                hit(PlayerUpdate.Instance);
            }
        }
        else
        {
            rode = false;
        }

        // チェック済みでない場合はスルー
        if (PlayerUpdate.Instance.CheckPoint != this)
        {
            return;
        }

        // 色変化中か
        if (unitColor != PlayerUpdate.Instance.unitColor)
        {
            changeColor(PlayerUpdate.Instance.unitColor);
        }
    }

    public void hit(PlayerUpdate player)
    {
        // If this is already the active checkpoint, only the colour is reapplied: no save and no
        // effect.
        if (this == player.CheckPoint)
        {
            changeColor(unitColor);
            return;
        }


        if (player.CheckPoint != null)
        {
            player.CheckPoint.anime(false);
        }

        // The order is: save, take the player's colour, become the player's checkpoint, record
        // facing, then play the effect.
        save();
        changeColor(PlayerUpdate.Instance.unitColor);
        player.CheckPoint = this;
        saveRecter = player.Muki;
        anime(true);
    }

    void changeColor(PlayerUpdate.UNIT_COLOR c)
    {
        unitColor = c;
        var col = PlayerBody.getUnitColor(unitColor);
        image.color = col;

        // Invisible checkpoints don't report to CheckPointHeart.
        if (!invisible)
        {
            CheckPointHeart.Instance.hitCheck(this, col);
        }
        
    }
    void anime(bool check)
    {
        if (check && !hitted)
        {
            ParticleManager.Instance.play(ParticleManager.ParticleType.Check_Hit, transform.position);

            var g = ParticleManager.Instance.play(ParticleManager.ParticleType.Colorful_Ring2, transform.position);
            g.transform.GetComponent<ColorfulRingParticle>().setColor(image.color);


            SoundManager.Instance.play(SoundLibrary.SE.water_drop);

            hitted = true;
        }
        else
            if (hitted)
        {
            hitted = false;
        }

        // Any deactivation, including the first call from Start, resets the image to white.
        if (!check)
        {
            image.color = Color.white;
        }
    }

    public int getID()
    {
        return ID;
    }

    public void save()
    {
        var worldData = SaveDataManager.Instance.getNowWorld();
        // The checkpoint ID and the current world name are written into the game data before it is
        // saved.
        SaveDataManager.Instance.getGameData().checkPointID = ID;
        SaveDataManager.Instance.getGameData().lastWorld = InterfaceManager.Instance.nowWorld.ToString();
        SaveDataManager.Instance.save();
    }

}
