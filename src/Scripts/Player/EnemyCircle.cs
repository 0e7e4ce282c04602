/*
 * Enemy tied to a circle floor whose line colour follows the enemy's hit colour.
 */
using UnityEngine;

/// <summary>
/// 敵(循環)
/// </summary>
public class EnemyCircle : EnemyBase {

    /// <summary>
    /// 床の色
    /// </summary>
    [SerializeField]
    PlayerUpdate.UNIT_COLOR circleColor = PlayerUpdate.UNIT_COLOR.BLACK;

    [SerializeField]
    PolygonTable thisCircle;

    public override void init() {
        base.init();

        setUnitColor(circleColor);
    }

    /// <summary>
    /// 当たり判定色変更
    /// 
    /// 床の色も変更する
    /// </summary>
    public override void setUnitColor(PlayerUpdate.UNIT_COLOR c) {
        base.setUnitColor(c);

        // The colour is stored and the floor line is recoloured through getColor. init reapplies
        // the serialized colour the same way.
        circleColor = c;
        thisCircle.vectorLine.SetColor(getColor(c));
    }
}
