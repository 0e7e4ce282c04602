using UnityEngine;

/// <summary>
/// キー操作のマネージャー
/// </summary>
public class KeyConfig {

    /// <summary>
    /// キー設定の一覧
    /// </summary>
    public enum Key {
        A,
        B,
        X,
        L,
        Start,
    }

    /// <summary>
    /// 初期化(std_settingで使う)
    /// </summary>
    public static void init() {
        cInput.Init();

        cInput.AddModifier(KeyCode.LeftShift);
        cInput.AddModifier(KeyCode.RightShift);
        cInput.AddModifier(KeyCode.LeftAlt);
        cInput.AddModifier(KeyCode.RightAlt);
        cInput.AddModifier(KeyCode.LeftControl);
        cInput.AddModifier(KeyCode.RightControl);
        cInput.allowDuplicates = true;
        cInput.SetKey("A", "Z", "Joystick1Button0");
        cInput.SetKey("B", "X", "Joystick1Button1");
        cInput.SetKey("X", "C", "Joystick1Button2");
        cInput.SetKey("L", "X", "Joystick1Button1");
        cInput.SetKey("START", "Escape", "Joystick1Button7");
    }


    /// <summary>
    /// キーを初期状態に戻す(オプション→キー設定で使う)
    /// </summary>
    public static void keyInit() {
        cInput.ChangeKey("A", "Z", "Joystick1Button0");
        cInput.ChangeKey("B", "X", "Joystick1Button1");
        cInput.ChangeKey("X", "C", "Joystick1Button2");
        cInput.ChangeKey("L", "X", "Joystick1Button1");
        cInput.ChangeKey("START", "Escape", "Joystick1Button7");
    }

    //ここからinputのラッパーメソッド達----------

    public static bool GetButtonDown(string key) {
        return cInput.GetButtonDown(key);
    }
    public static bool GetButton(string key) {
        return cInput.GetButton(key);
    }
    public static bool GetButtonUp(string key) {
        return cInput.GetButtonUp(key);
    }
    public static float GetAxis(string key) {
        return Input.GetAxis(key);
    }
    public static float GetAxisRaw(string key) {
        return Input.GetAxisRaw(key);
    }


    //-------ここまでinputのラッパーメソッド達

}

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
