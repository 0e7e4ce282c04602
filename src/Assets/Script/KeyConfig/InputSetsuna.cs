using UnityEngine;

/// <summary>
/// KEY_CONFIGの特定の入力検知
/// </summary>
public class InputSetsuna : MonoBehaviour {

    //特定の入力と、特定の入力が間隔を置いて入る処理


    /// <summary>
    /// 一応方向も
    /// </summary>
    public enum Direction {
        CENTER,
        UP,
        DOWN,
        LEFT,
        RIGHT,
    }

    /// <summary>
    /// 今の入力
    /// </summary>
    Direction nowDirection;

    /// <summary>
    /// 最後に使った方向
    /// </summary>
    Direction useDirection;

    /// <summary>
    /// 押している時間
    /// </summary>
    int inputFrame;

    void Update () {
        //縦軸と横軸の2パターンの入力を取る
        //押している間ずっと入力される
        Direction before = nowDirection;

        //上
        if (KeyConfig.GetAxisRaw("Vertical") > 0.5f) {
            nowDirection = Direction.UP;
        //下
        } else if (KeyConfig.GetAxis("Vertical") < -0.5f) {
            nowDirection = Direction.DOWN;
        //右
        } else if (KeyConfig.GetAxis("Horizontal") > 0.5f) {
            nowDirection = Direction.RIGHT;
        //左
        } else if (KeyConfig.GetAxis("Horizontal") < -0.5f) {
            nowDirection = Direction.LEFT;
        //押している入力がなければ、全ての変数を戻す
        } else {
            //入力方向のデフォルト
            useDirection = Direction.CENTER;
            nowDirection = Direction.CENTER;
            
            //左右入力を押している時間もリセット
            inputFrame = 0;
        }

        //別の方向に切り替えたら押している時間を数え直す
        if (nowDirection != before) {
            inputFrame = 0;
        }
    }


    /// <summary>
    /// 方向入力を取る(単発のみ入力を検知する)
    /// </summary>
    public bool getKey(Direction d) {
        //今回の入力方向と、前回の入力方向が違う場合
        if (nowDirection == d && useDirection != d) {
            useDirection = nowDirection;
            return true;
        }

        return false;
    }

    /// <summary>
    /// 方向入力を取る(単発と任意の間隔で入力を検知する)
    /// </summary>
    public bool getKeyInterval(Direction d, int frame) {
        //今回の入力方向と、指定の方向と一致している場合
        if (nowDirection == d) {
            inputFrame++;
            if (inputFrame == 1 || inputFrame >= 30 && inputFrame % frame == 0) {//カーソル一つ目動かしても0の余りで判定しているため念のため
                return true;
            }
        }

        return false;
    }


}
