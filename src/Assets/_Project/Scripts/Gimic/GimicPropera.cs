/*
 * Makes a platform change gravity and walk speed through a power value clamped to -1..1. Positive
 * power lowers gravity and raises walk speed, and negative power raises gravity. A child visual
 * eases its rotation toward power times 30 degrees per frame. While the player rides, a wind
 * particle follows the player and the camera quakes until the player leaves or dies. With useWall,
 * a rotating partial ring is shown, and power drops to zero while the player's angle on the circle
 * falls inside the ring's arc.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Vectrosity;

public class GimicPropera : MonoBehaviour {
    enum State {
        WAITING,
        RUNNING
    }

    /// <summary>
    /// After setPower this is in -1..1, and its sign also sets which way the wind particle faces.
    /// </summary>
    [SerializeField] float power = 0;
    private float defaultPower = 0;

    PolygonTable table = null;
    private ParticleSystem particle = null;
    PlayerUpdate player = null;

    private Vector3 buf = Vector3.zero;

    private Transform thisObj = null;

    [SerializeField] bool useWall = false;
    [SerializeField] float wallLength = 0;
    private Image wallObj = null;

    State state = State.WAITING;

    /// <summary>
    /// v is the visual's current rotation per frame, and sv is the target it eases toward.
    /// </summary>
    float v = 0;
    float sv = 0;

    [SerializeField] float spinSpeed = 0.5f;
    float spinPos = 0;

    void Start() {
        GameObject obj = PrefabCacheManager.Instance.getGimic(PrefabCacheManager.Gimic.Propera);
        GameObject objDyson = PrefabCacheManager.Instance.getGimic(PrefabCacheManager.Gimic.ProperaDyson);

        var bufObj = Instantiate(obj);
        bufObj.transform.SetParent(transform, false);
        bufObj.transform.localPosition = Vector2.zero;
        thisObj = bufObj.transform.GetChild(0);

        table = GetComponent<PolygonTable>();
        player = PlayerUpdate.Instance;

        defaultPower = power;

        // The target spin scales with the configured power; e.g. 0.5 gives 15 degrees per frame.
        sv = defaultPower * 30;

        setPower(defaultPower);

        if (useWall) {
            var dyson = Instantiate(objDyson);
            wallObj = dyson.transform.GetComponent<Image>();
            wallObj.transform.SetParent(transform, false);
            // fillAmount is the fraction of a full turn the ring covers, and wallUpdate uses the
            // same fraction.
            wallObj.GetComponent<Image>().fillAmount = wallLength;
        }
    }

    void Update() {

        switch (state) {
            case State.WAITING:
                if (table.RideOn) {
                    runStart();
                }
                break;

            case State.RUNNING:
                running();
                break;
        }

        // Each frame closes 1/1000 of the gap, so with sv 15 the first frame turns 0.015 degrees,
        // and about 1000 frames reach roughly 63% of full speed.
        v = v + (sv - v) / 1000;
        buf.Set(0, 0, v);
        thisObj.transform.Rotate(buf);

        if (useWall) {
            spinPos += spinSpeed;
            // Kept within 0..360 so wallUpdate can compare it with the player's angle.
            if (spinPos > 360) {
                spinPos -= 360;
            }
            buf.Set(0, 0, spinPos);
            wallObj.transform.localEulerAngles = buf;
        }
    }

    void running() {
        if (!table.RideOn) {
            end();
            return;
        }

        // Angle from the player toward the platform centre (the negated local position), turned 90
        // degrees in the direction given by the sign of power, which points the wind along the
        // circle.
        buf.Set(0, 0, Mathf.Atan2(-player.transform.localPosition.y, -player.transform.localPosition.x ) * Mathf.Rad2Deg);
        if (power > 0) {
            buf.z -= 90;
        } else {
            buf.z += 90;
        }
        particle.transform.eulerAngles = buf;
        particle.transform.position = player.transform.position;

        // The run also ends on death, not only on leaving the platform.
        if (player.State == PlayerUpdate.STATE.DEATH) {
            end();
        }

        if (useWall) {
            wallUpdate();
        }

    }

    void runStart() {
        if (particle != null) {
            // Any earlier wind particle is removed before a new one is spawned at the player.
            Destroy(particle.gameObject);
        }
        var bufObj = ParticleManager.Instance.play(ParticleManager.ParticleType.Gimic_Wind, player.transform.position, 0);
        particle = bufObj.transform.GetComponent<ParticleSystem>();

        // The quake starts one frame later from a coroutine.
        StartCoroutine(quakeStart());
        state = State.RUNNING;
    }

    void end() {
        GameCamera.Instance.cameraQuake(0, 0.01f);
        Destroy(particle.gameObject);
        particle = null;
        if (wallObj != null) {
            // Puts the ring back at half transparency, the same look wallUpdate uses when the
            // player is outside it.
            wallObj.color = new Color(1, 1, 1, 0.5f);
        }
        state = State.WAITING;
    }

    /// <summary>
    /// Example: power 0.5 gives gravity 0.65 and walk speed 1.1, and power -0.5 gives gravity 1.5
    /// and walk speed 1.
    /// </summary>
    void setPower(float p) {
        if (p > 1) { p = 1; }
        if (p < -1) { p = -1; }
        power = p;
        if (power >= 0) {
            table.Gravity = Mathf.Lerp(1, 0.3f, power);
            table.WalkSpeed = Mathf.Lerp(1, 1.2f, power);
        }else if (power < 0) {
            table.Gravity = Mathf.Lerp(1, 2, Mathf.Abs(power));
            table.WalkSpeed = 1;
        }
    }

    void wallUpdate() {
        // x is the ring's start angle and y its end (start plus the fill fraction of a turn,
        // wrapped). z is the player's angle, from their vertex position on the circle.
        buf.Set(spinPos, spinPos + 360 * wallLength, player.circlePos.x / table.VertexMax * 360);
        if (buf.y >= 360) { buf.y -= 360; }

        bool playerHitWall = false;

        // When the arc crosses 0 degrees its end is below its start, so the player is inside if
        // past the start or before the end; e.g. start 300 with length 0.25 ends at 30, and a
        // player at 10 is inside.
        if (buf.x < buf.y) {
            playerHitWall = (buf.x <= buf.z && buf.y >= buf.z);
        }else if (buf.x > buf.y) {
            playerHitWall = (buf.x <= buf.z || buf.y >= buf.z);
        }

        // Inside the ring the platform's effect is cancelled and the ring is drawn opaque.
        setPower(playerHitWall ? 0 : defaultPower);
        wallObj.color = playerHitWall ? Color.white : new Color(1, 1, 1, 0.5f);
    }

    IEnumerator quakeStart() {
        yield return null;
        GameCamera.Instance.cameraQuake(0.008f, 0);
    }
}
