/*
 * Enemy with two arms that sweep around its base circle in opposite directions, each stretched and
 * turned to reach its current point on the line. setUnitColor passes the colour on to every
 * attached part.
 */
using UnityEngine;

/// <summary>
/// 敵(彼岸花)
/// </summary>
public class EnemyFlower : EnemyBase {
    /// <summary>
    /// 自機探知アーム
    /// </summary>
    [SerializeField]
    RectTransform leftArm, rightArm;

    float posLeft;
    float posRight;

    /// <summary>
    /// 伸び切ったアームの文字や小枝部分
    /// </summary>
    [SerializeField]
    EnemyBase[] enemyParts = null;

    /// <summary>
    /// 色を設定する
    /// </summary>
    public override void setUnitColor(PlayerUpdate.UNIT_COLOR c) {
        base.setUnitColor(c);

		//アタッチしてある子どもの色も変えてやる
        for (int i = 0; i < enemyParts.Length; i++) {
            enemyParts[i].setUnitColor(c);
        }
    }

    /// <summary>
    /// アームを伸ばす際のスピード
    /// </summary>
    float speed = 0.1f;
    // Use this for initialization
    void Start () {
        base.Start();
        posRight = 0;
        posLeft = 0;
    }

    /// <summary>
    /// アームを動かす
    /// </summary>
    void Update () {
        posRight += speed;
        // Arm positions are vertex indices that advance 0.1 per frame and wrap into [0,
        // verTexMax). The right arm moves forward and the left backward.
        if (posRight >= baseCircle.verTexMax) {
            posRight -= baseCircle.verTexMax;
        }

        setDirection(ref rightArm, baseCircle.getLineRect(posRight));

        posLeft -= speed;
        if (posLeft < 0) {
            posLeft += baseCircle.verTexMax;
        }
        setDirection(ref leftArm, baseCircle.getLineRect(posLeft));
    }

    Vector2 buf2;
    Vector3 buf3;
    float rad;
    /// <summary>
    /// アームの角度と大きさを調整する
    /// </summary>
    /// <param name="t"></param>
    /// <param name="armPos"></param>
    private void setDirection(ref RectTransform t, Vector3 armPos) {
        // Width is the distance from the origin to armPos and height is 20. The angle is that of
        // the vector from armPos back to the origin, e.g. armPos (0, 10) gives length 10 and -90
        // degrees.
        buf2.Set(Vector2.Distance(Vector2.zero, armPos), 20);
        t.sizeDelta = buf2;

        rad = Mathf.Atan2(-armPos.y, -armPos.x);
        buf3.Set(0,0,rad * Mathf.Rad2Deg);
        t.localEulerAngles = buf3;
    }
}
