/*
 * Moves a circle floor between its start and a goal offset depending on the player's colour, and
 * draws a guide line showing the path. Start records both ends, builds the line from a cached
 * prefab and registers with the pause manager. Update then steps cnt and places the floor each
 * frame.
 */
using UnityEngine;
using Vectrosity;

public class MoveCircle : MonoBehaviour {

    LineEarthBase table;

    [SerializeField]
    Mode mode;        //移動モード

    [SerializeField]
    Vector2 goalPosition;       //終点
    Vector2 defaultPosition;        //始点
    [SerializeField]
    int speed = 30;

    int cnt;            //移動進行

    /// <summary>
    /// 移動モード
    /// </summary>
    private enum Mode {
        LINEAR,     //直線移動
        SLIDING,        //一定の速度
    }
    
    void Start() {
        table = transform.GetComponent<LineEarthBase>();

        defaultPosition = table.transform.localPosition;

        // goalPosition is entered as an offset from the start and becomes an absolute local
        // position here. The guide line and both move methods use this absolute value.
        goalPosition += (Vector2)transform.localPosition;

        //線表示
        var obj = PrefabCacheManager.Instance.getGimic(PrefabCacheManager.Gimic.MultiLine);
        var multiLine = Instantiate(obj);

        // The line shares the floor's parent and is moved to sibling index 0, so in UI ordering it
        // draws behind its siblings.
        multiLine.transform.SetParent(transform.parent, false);
        multiLine.transform.localPosition = Vector2.zero;
        multiLine.transform.SetSiblingIndex(0);

        var vecLine = multiLine.transform.GetComponent<VectorObject2D>();
        vecLine.vectorLine.Resize(3);
        // Points 0 and 1 both sit at the start, so the first segment has no length and the second
        // spans start to goal. The two segments get colour B and colour A at alpha 120.
        vecLine.vectorLine.points2[0] = (Vector2)transform.localPosition;
        vecLine.vectorLine.points2[1] = (Vector2)transform.localPosition;
        vecLine.vectorLine.points2[2] = goalPosition;

        vecLine.vectorLine.smoothColor = true;

        Color32 color = PlayerBody.getUnitColor(PlayerUpdate.UNIT_COLOR.COLOR_B);
        color.a = 120;
        vecLine.vectorLine.SetColor(color, 0);

        color = PlayerBody.getUnitColor(PlayerUpdate.UNIT_COLOR.COLOR_A);
        color.a = 120;
        vecLine.vectorLine.SetColor(color, 1);
        vecLine.vectorLine.Draw();

        PauseManager.Instance.add((bool isPause) => { enabled = !isPause; });
    }

    private void Update() {
        if(table != null) {
            switch (mode) {
                case Mode.LINEAR:
                    moveLinear();
                    break;
                case Mode.SLIDING:
                    moveSliding();
                    break;
            }
        }
    }

    /// <summary>
    /// 直線的に移動する
    /// </summary>
    private void moveLinear() {
        // cnt climbs by one per frame toward speed while the player is colour A, and falls toward
        // 0 otherwise. With speed 30 the full trip takes 30 frames, and a colour change midway
        // reverses from the current point.
        if(PlayerUpdate.Instance.unitColor == PlayerUpdate.UNIT_COLOR.COLOR_A) {
            cnt++;
            if(cnt > speed) {
                cnt = speed;
            }
        } else {
            cnt--;
            if(cnt < 0) {
                cnt = 0;
            }
        }
        table.transform.localPosition = Vector2.Lerp(defaultPosition, goalPosition, (float)cnt / speed);
    }

    /// <summary>
    /// 一定速度
    /// </summary>
    private void moveSliding() {
        if (PlayerUpdate.Instance.unitColor == PlayerUpdate.UNIT_COLOR.COLOR_A) {
            cnt++;
            if (cnt > speed) {
                cnt = speed;
            }
        } else {
            cnt--;
            if (cnt < 0) {
                cnt = 0;
            }
        }
        table.transform.localPosition = Vector2.Lerp(defaultPosition, goalPosition, ((float)cnt / speed));
    }
}
