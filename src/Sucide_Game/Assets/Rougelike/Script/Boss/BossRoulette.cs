/*
 * A roulette boss built on BossBase. battleStart fades the sprite in over about 50 frames while
 * the camera frames both boss and player, then switches to FIGHTING. Each entry to FIGHTING, from
 * the fade or from a hit that leaves HP, restarts the roulette attack and puts the star at a
 * random angle on the table's rim where a player can touch it. The attack reloads three
 * BossRouletteNode rings, colors each ring at random, spins them back to rest and fires them
 * starting with the last ring. DEATH hides the boss.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.Events;

public class BossRoulette : BossBase {

    enum AttackType
    {
        WAITING = 0,
        STAIRS,
    }

    [Header("Roulette")]
    [SerializeField]
    private CanvasGroup mainSprite;
    [SerializeField]
    private GameObject dummy;
    [SerializeField]
    private PolygonTable table;
    [SerializeField]
    private BossRouletteNode[] roulettes;

    private AttackType attackType;

    /// <summary>
    /// Holds the running attack so the next FIGHTING entry can stop it before starting a new one;
    /// otherwise two attacks would drive the same rings.
    /// </summary>
    private IEnumerator attack;

    public override void battleStart()
    {
        base.battleStart();
        mainSprite.alpha = 0.0f;

        StartCoroutine(appearAction());

        GameCamera.Instance.setPanoramaMode(
            new RectTransform[]
            {
                transform.GetComponent<RectTransform>(), 
                PlayerUpdate.Instance.transform.GetComponent<RectTransform>()
            }, 
            1.0f
        );
    }

    /// <summary>
    /// Alpha rises by 0.02 per frame, so the fade takes about 50 frames. The final assignment
    /// removes float drift before the phase change.
    /// </summary>
    IEnumerator appearAction()
    {
        float f = 0.0f;
        while (f < 1.0f)
        {
            f += 0.02f;
            mainSprite.alpha = f;
            yield return null;
        }
        mainSprite.alpha = 1.0f;

        setNowAct(Act.FIGHTING);
    }

    protected override void InitFighting()
    {
        base.InitFighting();
        StartCoroutine(fightingAction());
    }

    IEnumerator fightingAction()
    {
        if (attack != null)
        {
            StopCoroutine(attack);
        }
        attack = attackOfRoulette(1);
        StartCoroutine(attack);

        // Random.Range with int arguments gives a whole degree from 0 to 359. The dummy sits at
        // that angle on a circle of the table's radius, and its world position is handed to the
        // star.
        float r = Random.Range(0, 360);
        dummy.transform.localPosition = new Vector2(Mathf.Cos(r * Mathf.Deg2Rad) * table.BaseR, Mathf.Sin(r * Mathf.Deg2Rad) * table.BaseR);
        putStar(dummy.transform.position);

        yield return null;
    }

    /// <summary>
    /// Reloads ring 0, then starts at the player's slice and marks one part in COLOR_A every 5
    /// frames until each part has been marked. It walks to higher indices when clock is false and
    /// to lower ones when true. It then fires the parts in the same order, one every 16 frames (15
    /// waits plus one yield), and finally sets attackType to in_attacked.
    /// </summary>
    IEnumerator attackOfStairs(bool clock, AttackType in_attacked)
    {
        attackType = AttackType.STAIRS;

        int waitCnt = 0;
        bool reloaded = false;

        roulettes[0].relord(2, delegate
            {
                reloaded = true;
            }
        );

        while (!reloaded)
        {
            yield return null;
        }

        int shotCnt = 0;
        // Remembered so the firing pass starts from the same slice as the marking pass.
        int startRect = getPlayerRect();
        int rect = startRect;

        waitCnt = 0;
        while (shotCnt < roulettes[0].getParts().Length)
        {
            if (waitCnt <= 0)
            {
                roulettes[0].getParts()[rect].setColorType(PlayerUpdate.UNIT_COLOR.COLOR_A);

                if (!clock)
                {
                    rect++;
                    if (rect >= roulettes[0].getParts().Length)
                    {
                        rect = 0;
                    }
                }
                else
                {
                    rect--;
                    if (rect < 0)
                    {
                        rect = roulettes[0].getParts().Length - 1;
                    }
                }

                waitCnt = 5;
                shotCnt++;
            }
            waitCnt--;

            yield return null;
        }

        waitCnt = 0;
        rect = startRect;

        for(int i = 0;i < roulettes[0].getParts().Length; ++i)
        {
            roulettes[0].getParts()[rect].shot(20.0f, 0);


            GameCamera.Instance.cameraQuake(0.02f, 0.02f);

            if (!clock)
            {
                rect++;
                if (rect >= roulettes[0].getParts().Length)
                {
                    rect = 0;
                }
            }
            else
            {
                rect--;
                if (rect < 0)
                {
                    rect = roulettes[0].getParts().Length - 1;
                }
            }

            waitCnt = 15;

            while (waitCnt > 0)
            {
                waitCnt--;
                yield return null;
            }

            yield return null;
        }

        attackType = in_attacked;

        yield return null;
    }

    /// <summary>
    /// Reloads the three rings to growing radii, gives each ring one random color, waits 60 frames,
    /// then fires the rings from the highest index down, 30 frames apart.
    /// </summary>
    IEnumerator attackOfWaves()
    {
        bool reloaded = false;
        roulettes[0].relord(1, null);
        roulettes[1].relord(2, null);
        // Only ring 2's callback is awaited. reloadCrou runs the same number of frames for every
        // stage, and all three start together, so the other rings finish in the same frame.
        roulettes[2].relord(3, delegate { reloaded = true; });

        while (!reloaded)
        {
            yield return null;
        }

        int waitCnt = 0;

        for (int i = 0; i < roulettes.Length; ++i)
        {
            PlayerUpdate.UNIT_COLOR col = ((Random.Range(0, 2) == 0) ? PlayerUpdate.UNIT_COLOR.COLOR_A : PlayerUpdate.UNIT_COLOR.COLOR_B);

            for (int x = 0; x < roulettes[i].getParts().Length; ++x)
            {
                roulettes[i].getParts()[x].setColorType(col);
            }
        }

        waitCnt = 60;
        while (waitCnt > 0)
        {
            waitCnt--;
            yield return null;
        }

        for (int i = roulettes.Length - 1; i >= 0; i--)
        {
            waitCnt = 30;
            while (waitCnt > 0)
            {
                waitCnt--;
                yield return null;
            }

            for (int x = 0; x < roulettes[i].getParts().Length; ++x)
            {
                roulettes[i].getParts()[x].shot(20.0f, 0);
            }
        }

        yield return null;
    }

    /// <summary>
    /// Ring 0 and ring 2 leave their odd-indexed parts unready and ring 1 its even ones, so the
    /// gaps alternate between neighboring rings. The ID lists reach 15, so each ring needs at least
    /// 16 parts.
    /// </summary>
    IEnumerator attackOfRoulette(int maxStage)
    {
        bool relorded = false;
        roulettes[0].reloadPart(1, new int[] { 1, 3, 5, 7, 9, 11, 13, 15} , null);
        roulettes[1].reloadPart(2, new int[] { 0, 2, 4, 6, 8, 10, 12, 14 }, null);
        roulettes[2].reloadPart(3, new int[] { 1, 3, 5, 7, 9, 11, 13, 15 }, delegate{ relorded = true; });
        
        // Colors are applied before the reload finishes. setColorType skips unready parts, so the
        // gaps stay transparent.
        for (int i = 0; i < roulettes.Length; ++i )
        {
            PlayerUpdate.UNIT_COLOR col = ((Random.Range(0, 2) == 0) ? PlayerUpdate.UNIT_COLOR.COLOR_A : PlayerUpdate.UNIT_COLOR.COLOR_B);

            for (int x = 0; x < roulettes[i].getParts().Length; ++x)
            {
                roulettes[i].getParts()[x].setColorType(col);
            }
        }

        while (!relorded)
        {
            yield return null;
        }

        // The rings turn from 180° back to 0° one degree per frame, about 180 frames in all, with
        // ring 1 turning the opposite way.
        Vector3 angle = Vector3.zero;
        angle.Set(0.0f, 0.0f, 180.0f);
        float waitTime = 0.0f;

        while (angle.z > 0.0f)
        {
            angle.z--;

            if (angle.z < 0.0f)
            {
                angle.z = 0.0f;
            }

            roulettes[0].transform.localEulerAngles =  angle;
            roulettes[1].transform.localEulerAngles = -angle;
            roulettes[2].transform.localEulerAngles =  angle;

            yield return null;
        }

        // Rings fire from index 2 down to 0, 60 frames apart. shot skips unready parts, so only
        // the filled slots fly out.
        for (int i = roulettes.Length - 1; i >= 0; i--)
        {
            waitTime = 60.0f;

            while (waitTime > 0.0f)
            {
                waitTime--;
                yield return null;
            }

            PlayerUpdate.UNIT_COLOR col = ((Random.Range(0, 2) == 0) ? PlayerUpdate.UNIT_COLOR.COLOR_A : PlayerUpdate.UNIT_COLOR.COLOR_B);

            for (int x = 0; x < roulettes[i].getParts().Length; ++x)
            {
                roulettes[i].getParts()[x].shot(20.0f, 0);
            }

            GameCamera.Instance.cameraQuake(0.1f,0.1f);
        }

        yield return null;
    }

    protected override void InitDeath()
    {
        base.InitDeath();

        battleEnd();
    }

    /// <summary>
    /// Converts the player's local position into an angle in [0, 360), measured around the origin
    /// of the player's parent, and divides by the slice width. With 16 parts, a player at 100° is
    /// in slice 4 (100 / 22.5 = 4.44).
    /// </summary>
    int getPlayerRect()
    {
        PlayerUpdate play = PlayerUpdate.Instance;
        float rect = Mathf.Atan2(play.transform.localPosition.y, play.transform.localPosition.x) * Mathf.Rad2Deg;

        if (rect < 0.0f)
        {
            rect += 360.0f;
        }

        return (int)(rect / (360.0f / roulettes[0].getParts().Length));
    }
}
