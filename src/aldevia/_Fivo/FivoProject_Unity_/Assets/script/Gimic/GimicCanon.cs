/*
 * Spawns a cannon prefab under this object and aims it while the player rides the attached
 * PolygonTable. The player's position along the table maps to a 0–360 degree angle. Pressing X
 * fires a cell prefab from the centre at the current angle. After the player leaves, the barrel
 * eases back by halving its angle each frame and snaps to zero within one degree.
 */
using UnityEngine;

public class GimicCanon : MonoBehaviour
{

    PolygonTable table;

    GameObject cellObject;
    Vector3 moveAngle;
    // 砲弾クラス
    PlayerUpdate player;

    Transform mainObject;

    bool nowState;

    // Use this for initialization
    void Start()
    {
        player = PlayerUpdate.Instance;

        //　キャノン生成
        var g = PrefabCacheManager.Instance.getGimic(PrefabCacheManager.Gimic.Canon);
        // The cell prefab is only fetched here; fire creates a copy of it for each shot.
        cellObject = PrefabCacheManager.Instance.getGimic(PrefabCacheManager.Gimic.CanonCell);

        var inst = GameObject.Instantiate(g);
        mainObject = inst.transform;

        mainObject.SetParent(transform, false);
        mainObject.localPosition = Vector2.zero;

        table = transform.GetComponent<PolygonTable>();
    }

    // Update is called once per frame
    void Update()
    {
        // このオブジェクトに乗ったとき
        if (table.RideOn)
        {

            if (!nowState)
            {
                nowState = true;
            }

            if (KeyConfig.GetButtonDown("X"))
            {
                fire();
            }

            // With circlePos.x 16 on a 64-vertex table, the angle is 90 degrees.
            rectUpdate(player.circlePos.x / table.verTexMax * 360);
        }
        // 乗ってないとき
        else
        {
            if (nowState)
            {
                // Halving 180 gives 90, 45 … 0.7, which reaches the one-degree cutoff on the
                // eighth frame; nowState then stops the easing.
                rectUpdate(Mathf.Lerp(0, moveAngle.z, 0.5f));
                if(Mathf.Abs(moveAngle.z) <= 1)
                {
                    rectUpdate(0);
                    nowState = false;
                }
            }
        }
    }

    void fire()
    {
        // 砲弾発射
        var g = GameObject.Instantiate(cellObject);
        g.transform.SetParent(transform,false);
        g.transform.localPosition = Vector2.zero;
        var p = g.transform.GetComponent<PlayerCells>();
        p.fire(table, moveAngle.z);

        // エフェクト
        ParticleManager.Instance.play(ParticleManager.ParticleType.Player_CC, transform.position);

    }
    void rectUpdate(float r)
    {
        moveAngle.z = r;
        mainObject.transform.eulerAngles = moveAngle;
    }
}
