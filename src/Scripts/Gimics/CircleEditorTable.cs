/*
 * Editor-time tool that restyles every circle floor under this object and gives ride tapes the
 * physics body they need. Ticking the update box in the inspector triggers OnValidate, which
 * clears the box and runs resetCircle, then addRigidBody, once. gimicInit assigns a texture loaded
 * from Resources to each reverse gimmick's line.
 */
using UnityEngine;
using Vectrosity;

/// <summary>
/// エディタ用
/// 大まかな床の配置や見た目を好みに調整する
/// 
/// タグやアタッチの割り当てなど
/// </summary>
public class CircleEditorTable : MonoBehaviour {
    [SerializeField]
    bool update;
    [SerializeField]
    Color32 circleColor;
    [SerializeField]
    Texture baseTexture;
    [SerializeField]
    Texture enemyCircleTexture;
    [SerializeField]
    float lineWidth = 5;

    [SerializeField]
    Rect textureUV = new Rect();

    /// <summary>
    /// インスペクタ変更時に起動する
    /// </summary>
    void OnValidate() {
        // The flag acts as a one-shot button. Other inspector edits do nothing, and clearing it
        // stops the work from repeating on the next validation.
        if(update == false) {
            return;
        }

        update = false;

        resetCircle();
        addRigidBody();
    }

    /// <summary>
    /// 地面の見た目を初期化する
    /// </summary>
    private void resetCircle() {
        var lines = transform.GetComponentsInChildren<LineEarthBase>();

        foreach (var i in lines) {
            if (i != null) {
                var e = i.transform.GetComponent<EnemyCircle>();

                i.VectorObject.vectorLine.SetColor(circleColor);

                i.VectorObject.vectorLine.joins = Joins.Weld;
                // Circles that also carry EnemyCircle get a fixed width of 35 and the enemy
                // texture. All others use lineWidth and baseTexture.
                i.VectorObject.vectorLine.SetWidth(e == null ? lineWidth : 35);
                i.VectorObject.texture = (e == null ? baseTexture : enemyCircleTexture);

                var rec = i.transform.GetComponent<RectTransform>();
                rec.pivot = new Vector2(0.5f, 0.5f);
                // The rect is sized to the circle's diameter around a centred pivot, e.g. BaseR 50
                // gives a 100 by 100 rect.
                rec.sizeDelta = new Vector2(i.BaseR * 2, i.BaseR * 2);
            }
        }
    }

    /// <summary>
    /// ギミックの見た目を初期化する
    /// </summary>
    private void gimicInit() {
        var objs = transform.GetComponentsInChildren<GimicReverce>();
        var texture = Resources.Load("gimic/textures/reverce_allow") as Texture;

        foreach (var i in objs) {
            if (i != null) {
                i.transform.GetComponent<VectorObject2D>().texture = texture;
            }
        }
    }

    /// <summary>
    /// 床が持つべきコンポーネントを追加する
    /// </summary>
    private void addRigidBody() {
        var tapes = transform.GetComponentsInChildren<GimicRideTape>();

        foreach (var i in tapes) {
            if (i.transform.GetComponent<Rigidbody2D>() == null) {
                Rigidbody2D rid = i.gameObject.AddComponent<Rigidbody2D>();
                // Only tapes without a body get one, so repeated runs add no duplicates. Kinematic
                // keeps forces and gravity from moving the tape.
                rid.bodyType = RigidbodyType2D.Kinematic;
            }
        }
    }
}
