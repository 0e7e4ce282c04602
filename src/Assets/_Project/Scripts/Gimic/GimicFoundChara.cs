/*
 * Places a colored character on a platform; while the player stands on it and presses the prompted
 * button, the character and the player trade colors. Start only activates the character when the
 * world tied to its color has been cleared, and red is checked against the blue world. If the
 * character's color already fills the player's saved slot A or B, it spawns asleep and enlarged
 * and never reacts. Otherwise a sing particle plays. Update moves the character between waiting
 * and talking as the player steps on and off, and a coroutine runs the swap, saves, and returns to
 * talking.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GimicFoundChara : MonoBehaviour {

    /// <summary>
    /// SWAPPING has no case in Update, so per-frame handling stops while the swap coroutine
    /// controls the object.
    /// </summary>
    enum State {
        WAITING,
        TALKING,
        SWAPPING,
        SLEEPING
    }

    /// <summary>
    /// After each swap this is overwritten with the color the player held before.
    /// </summary>
    [SerializeField] private PlayerUpdate.UNIT_COLOR unitColor = default(PlayerUpdate.UNIT_COLOR);

    private Transform thisObject = null;
    private PolygonTable table = null;
    private Image charaImage = null;
    private Animator animator = null;

    /// <summary>
    /// Cleared in Start when the linked world is not cleared, so Update does nothing for the
    /// object's whole life.
    /// </summary>
    private bool running = true;

    private State state = State.WAITING;

    /// <summary>
    /// Handle returned by XButtonManager.play, kept so the prompt can be closed when the player
    /// steps off.
    /// </summary>
    private int xButtonID = -1;

    private ParticleSystem singParticle = null;

    void Start() {
        transform.eulerAngles = Vector3.zero;
        SaveDataManager.GameData save = SaveDataManager.Instance.getGameData();

        PlayerUpdate.UNIT_COLOR worldColor = unitColor;
        // RED is checked against the BLUE world's cleared flag instead of its own.
        if (unitColor == PlayerUpdate.UNIT_COLOR.RED) {
            worldColor = PlayerUpdate.UNIT_COLOR.BLUE;
        }
        if (!SaveDataManager.Instance.getWorld(WorldObject.color2World(worldColor)).worldCleared) {
            running = false;
            return;
        }

        GameObject obj = PrefabCacheManager.Instance.getGimic(PrefabCacheManager.Gimic.FoundChara);
        GameObject p = Instantiate(obj);
        thisObject = p.transform;
        thisObject.SetParent(transform, false);
        thisObject.localPosition = Vector2.zero;
        table = GetComponent<PolygonTable>();

        animator = p.transform.GetComponent<Animator>();
        charaImage = p.transform.GetChild(0).GetComponent<Image>();


        // The player already owns this color, so there is nothing to trade; this branch creates no
        // sing particle.
        if (unitColor == save.getUnitColor(PlayerUpdate.UNIT_COLOR.COLOR_A) || unitColor == save.getUnitColor(PlayerUpdate.UNIT_COLOR.COLOR_B)) {
            state = State.SLEEPING;
            thisObject.GetChild(0).GetChild(0).GetComponent<PlayerTink>().setStatus(PlayerTink.State.SLEEPING);
            thisObject.localScale = new Vector3(1.5f, 1.5f, 1);
        } else {
            // The particle is placed at this object but not parented to it, so OnDestroy has to
            // remove it separately.
            GameObject singObj = ParticleManager.Instance.play(ParticleManager.ParticleType.Sing, transform.position, -1);
            singParticle = singObj.transform.GetComponent<ParticleSystem>();
        }

        changeColor(unitColor);
    }

    void Update() {
        if (!running) { return; }
        switch (state) {
            case State.WAITING:
                waitUpdate();
                break;

            case State.TALKING:
                talkUpdate();
                break;

            case State.SLEEPING:
                break;
        }
    }

    void waitUpdate() {
        // Stepping onto the platform shows the swap prompt and stops the sing particle.
        if (table.RideOn) {
            state = State.TALKING;
            animator.Play("talk");
            xButtonID = XButtonManager.Instance.play(LanguageManager.Instance.getXkeyTextArray()["swap"]);
            singParticle.Stop();
        }
    }

    void talkUpdate() {
        // Leaving the platform undoes everything waitUpdate did.
        if (!table.RideOn) {
            state = State.WAITING;
            animator.Play("idle");
            XButtonManager.Instance.close(xButtonID);
            singParticle.Play();
            return;
        }

        // A press is ignored while the game is paused; the coroutine itself pauses the game during
        // the exchange.
        if (XButtonManager.Instance.pushCheck()) {
            if (!PauseManager.Instance.getNowPause()) {
                state = State.SWAPPING;
                StartCoroutine(updateSwapping());
            }
        }
    }

    /// <summary>
    /// Flies the character into the player in steps of 0.04 (about 25 frames), swaps the colors in
    /// the save, then flies back the same way.
    /// </summary>
    IEnumerator updateSwapping() {
        PauseManager.Instance.changePause(true);

        float cnt = 0;
        Vector3 defaultPos = transform.position;
        Vector3 playerPos = PlayerUpdate.Instance.transform.position;

        Vector3 angle = Vector3.zero;
        // Faces the character along the line from the player to itself, plus 90 degrees; e.g. with
        // the player directly below, atan2 gives 90 and z becomes 180.
        angle.z = Mathf.Atan2(defaultPos.y - playerPos.y, defaultPos.x - playerPos.x) * Mathf.Rad2Deg + 90;
        thisObject.eulerAngles = angle;
        while (cnt < 1) {
            cnt += 0.04f;
            if (cnt >= 1) { cnt = 1; }
            thisObject.position = Vector3.Lerp(defaultPos, playerPos, cnt);
            yield return null;
        }

        SaveDataManager.GameData save = SaveDataManager.Instance.getGameData();
        // Reads the color currently stored for the player's slot before setUnitColor writes this
        // character's color there, so that color can go to the character.
        var bufColor = save.getUnitColor(PlayerUpdate.Instance.unitColor);
        save.setUnitColor(unitColor, PlayerUpdate.Instance.unitColor);
        PlayerUpdate.Instance.updateColor();

        unitColor = bufColor;
        charaImage.color = PlayerBody.getUnitColor(bufColor);

        // The exchange is written to the save before the return flight starts.
        SaveDataManager.Instance.save();

        PauseManager.Instance.changePause(false);

        // Turning by 180 degrees makes the character face away from the player on the way back.
        angle.z = angle.z - 180;
        thisObject.eulerAngles = angle;
        cnt = 0;
        while (cnt < 1) {
            cnt += 0.04f;
            if (cnt >= 1) { cnt = 1; }
            thisObject.position = Vector3.Lerp(playerPos, defaultPos, cnt);
            yield return null;
        }
        thisObject.eulerAngles = Vector3.zero;

        // Back in TALKING, the player can swap again without stepping off.
        state = State.TALKING;
        yield break;
    }

    void changeColor(PlayerUpdate.UNIT_COLOR u) {
        unitColor = u;
        charaImage.color = PlayerBody.getUnitColor(unitColor);
    }

    float howLongSing() {
        return Random.Range(15f, 30f);
    }

    /// <summary>
    /// The sing particle lives outside this hierarchy, so it has to be destroyed explicitly.
    /// </summary>
    void OnDestroy() {
        if (singParticle != null) {
            Destroy(singParticle.gameObject);
        }
    }
}
