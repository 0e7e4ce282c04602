/*
 * Spawner that instantiates the cached enemy prefab for its type, configures it with a colour and
 * floor, and places it at the spawner's position and rotation.
 */
using UnityEngine;

/// <summary>
/// 敵を生成して床に配置する
/// </summary>
public class EnemyCall : MonoBehaviour {

    /// <summary>
    /// 敵の種類
    /// </summary>
    public enum Type {
        Fox,
        Human,
        Seiuchi,
        Urchine1,
        Urchine2,
        Flower,
        Direction,
        Painter,
    }

    [SerializeField]
    Type type;

    [SerializeField]
    PolygonTable baseCircle;

    [SerializeField]
    PlayerUpdate.UNIT_COLOR unitColor = PlayerUpdate.UNIT_COLOR.BLACK;

    void Start() {
        var prefab = PrefabCacheManager.Instance.getEnemy(type);
        var obj = Instantiate(prefab);

        var enemy = obj.transform.GetComponent<EnemyBase>();
        if (enemy != null) {
            // Colour and floor are set before init runs. A prefab without EnemyBase is still
            // placed but not configured.
            enemy.setUnitColor(unitColor);
            enemy.baseCircle = baseCircle;
            enemy.init();
        }

        obj.transform.SetParent(transform, false);
        obj.transform.localPosition = Vector3.zero;
        // Copies the spawner's world rotation, so the enemy faces the same way as the spawner.
        obj.transform.eulerAngles = transform.eulerAngles;

        var pos = transform.localPosition;
        // After placing the enemy, the spawner itself moves to z -1.
        pos.z = -1;
        transform.localPosition = pos;
    }
}
