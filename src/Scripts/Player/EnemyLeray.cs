/*
 * Runs two enemies along one floor in turn. Each covers rideInter distance while the other waits,
 * then jumps back to x 0 and the other starts.
 */
using UnityEngine;

/// <summary>
/// 敵(ルレイ)
/// </summary>
public class EnemyLeray : MonoBehaviour  {
    /// <summary>
    /// この敵出現場の床
    /// </summary>
    [SerializeField]
    LineEarthBase table;

    [SerializeField]
    LineRunner enemyA, enemyB;

    float nowPosA, nowPosB;

    /// <summary>
    /// 走らせる速度
    /// </summary>
    [SerializeField]
    float runSpeed = 0.5f;

    int runningNo;      //走る個体指定
    float counter;      //距離参照
    float rideInter;    //x軸指定

    void Start () {
        enemyA.setRideObj(table);
        enemyB.setRideObj(table);

        enemyA.circlePos.x = 0;
        enemyB.circlePos.x = 0;
        enemyA.transform.localPosition = enemyA.getLinePos(false);
        enemyB.transform.localPosition = enemyB.getLinePos(false);

        // rideInter is the spacing between vertices 0 and 1 times the vertex count, the distance
        // each runner covers per turn.
        rideInter = table.getLineInter(0, 1) * table.VertexMax;
    }

    /// <summary>
    /// 指定した敵を走らせる
    /// </summary>
    void Update() {
        if (runningNo == 0) {
            enemyA.moveCircleX(runSpeed);
            counter += runSpeed;
            // With runSpeed 0.5 and a rideInter of 100, each turn lasts 200 frames before the
            // runner resets.
            if (counter >= rideInter) {
                runningNo = 1;
                enemyA.circlePos.x = 0;
                counter = 0;
            }
        }
        else {
            enemyB.moveCircleX(runSpeed);
            counter += runSpeed;
            if (counter >= rideInter) {
                runningNo = 0;
                enemyB.circlePos.x = 0;
                counter = 0;
            }
        }
        // Both enemies are repositioned every frame, so the waiting one stays at its reset point.
        enemyA.transform.localPosition = enemyA.getLinePos(false);
        enemyB.transform.localPosition = enemyB.getLinePos(false);
    }
}
