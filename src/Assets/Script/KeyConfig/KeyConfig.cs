/*
 * Sets up cInput bindings for five named actions, each with a keyboard key and a joystick button.
 * Static wrappers let callers read buttons through cInput and axes through Unity's Input.
 */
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
        // init must run before any wrapper is used; keyInit only changes bindings that SetKey here
        // has already created.
        cInput.Init();

        cInput.AddModifier(KeyCode.LeftShift);
        cInput.AddModifier(KeyCode.RightShift);
        cInput.AddModifier(KeyCode.LeftAlt);
        cInput.AddModifier(KeyCode.RightAlt);
        cInput.AddModifier(KeyCode.LeftControl);
        cInput.AddModifier(KeyCode.RightControl);
        // Duplicates must be allowed because B and L share the X key and Joystick1Button1.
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
        // Applies the same defaults as init, but through ChangeKey, to restore bindings the player
        // may have altered.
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
    /// <summary>
    /// Axes bypass cInput, so they follow Unity's Input Manager axis names, not the bindings set
    /// above.
    /// </summary>
    public static float GetAxis(string key) {
        return Input.GetAxis(key);
    }
    public static float GetAxisRaw(string key) {
        return Input.GetAxisRaw(key);
    }


    //-------ここまでinputのラッパーメソッド達

}
