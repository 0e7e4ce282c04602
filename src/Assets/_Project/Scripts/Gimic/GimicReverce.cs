/*
 * Sets the player's facing when they land on this platform: CLOCK turns them left, any other value
 * right. In CHANGE mode the direction follows the player's color slot. COLOR_A gives UNCLOCK and
 * any other slot gives CLOCK, and the arrow and spinner are recolored to match. An arrow image and
 * a spinner circle 40 units inside the platform show the direction by mirroring on Y and turning
 * one degree per update.
 */
using UnityEngine;
using UnityEngine.UI;

public class GimicReverce : GimicBase {
    enum WalkRect {
        UNCLOCK,
        CLOCK,
        CHANGE
    }

    /// <summary>
    /// Inspector setting. CHANGE is never applied as a direction itself; it only makes update pick
    /// the direction from the player's color.
    /// </summary>
    [SerializeField] WalkRect walkRect = WalkRect.UNCLOCK;
    [SerializeField] bool invisible = false;
    [SerializeField] bool spinnerInvisible = false;
    
    private PolygonTable table = null;
    /// <summary>
    /// Direction in effect. In CHANGE mode it keeps the value CHANGE until update sees a player
    /// color different from the stored one.
    /// </summary>
    private WalkRect m_walkRect = WalkRect.CLOCK;

    /// <summary>
    /// Set once the facing has been applied for the current stay on the platform, so the player can
    /// turn around while standing on it.
    /// </summary>
    private bool uped = false;

    private float time = 0;

    private PlayerUpdate.UNIT_COLOR unitColor = default(PlayerUpdate.UNIT_COLOR);

    private Image arrowImage = null;

    private Vector3 rotateValue = new Vector3(0, 0, 1); 

    void Awake() {
        m_walkRect = walkRect;

        
        GameObject obj = PrefabCacheManager.Instance.getGimic(PrefabCacheManager.Gimic.Reverse);
        GameObject instance = Instantiate(obj);
        instance.transform.SetParent(transform, false);
        arrowImage = instance.transform.GetComponent<Image>();
        arrowImage.enabled = !invisible;
    }

    [SerializeField] PolygonTable[] circleAnime = null;

    void Start() {
        table = GetComponent<PolygonTable>();
        switchCircle = new PolygonTable[] {
            table
        };

        drawImages= new Image[] { 
            arrowImage
        };

        table.vectorLine.textureScale = 2;

        // The inspector array is replaced by the PolygonTables under the arrow prefab, and the
        // first one becomes the spinner.
        circleAnime = arrowImage.transform.GetComponentsInChildren<PolygonTable>();
        circleAnime[0].BaseR = table.BaseR - 40;
        if (spinnerInvisible) {
            circleAnime[0].gameObject.SetActive(false);
        }

        if (m_walkRect != WalkRect.CHANGE) {
            setRect(m_walkRect);
        }
    }

    public override void update() {
        base.update();

        if (table.RideOn && !uped) {
            uped = true;
            updateRect();
        }else if (!table.RideOn) {
            uped = false;
        }

        if (walkRect == WalkRect.CHANGE) {
            if (unitColor != PlayerUpdate.Instance.unitColor) {
                if (table.RideOn) {
                    // Clearing the flag while riding reapplies the new direction on the next
                    // update.
                    uped = false;
                }
                if (PlayerUpdate.Instance.unitColor == PlayerUpdate.UNIT_COLOR.COLOR_A) {
                    setRect(WalkRect.UNCLOCK);
                    arrowImage.color = PlayerBody.getUnitColor(PlayerUpdate.UNIT_COLOR.COLOR_A);
                    circleAnime[0].vectorLine.SetColor(arrowImage.color);
                } else {
                    setRect(WalkRect.CLOCK);
                    arrowImage.color = PlayerBody.getUnitColor(PlayerUpdate.UNIT_COLOR.COLOR_B);
                    circleAnime[0].vectorLine.SetColor(arrowImage.color);
                }
                unitColor = PlayerUpdate.Instance.unitColor;
            }
        }

        if (!spinnerInvisible) {
            circleAnime[0].transform.Rotate(rotateValue);
        }
        
    }

    void updateRect() {
        if (m_walkRect == WalkRect.CLOCK) {
            PlayerUpdate.Instance.Muki = PlayerUpdate.MUKI.LEFT;
        }else {
            PlayerUpdate.Instance.Muki = PlayerUpdate.MUKI.RIGHT;
        }
        
    }

    void setRect(WalkRect w) {
        Vector3 buf = w == WalkRect.CLOCK ? new Vector3(0, 180, 0) : new Vector3(0, 0, 0);
        // The spinner turns -1 degree per update for CLOCK and +1 otherwise, and a 180-degree turn
        // on Y mirrors the arrow.
        rotateValue.z = w == WalkRect.CLOCK ? -1 : 1;
        arrowImage.transform.localEulerAngles = buf;
        if (!spinnerInvisible) {
            circleAnime[0].transform.localEulerAngles = buf;
        }
        m_walkRect = w;
    }
}
