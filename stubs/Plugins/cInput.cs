// Replacement for cInput (an Asset Store input-binding plug-in that no registry serves). Written from how
// src/ calls it (KeyConfig.cs, MenuKeyConfing.cs, MenuConfigNode.cs), not from the maker's code.
// Actions are bound to a primary and a secondary input, each a KeyCode name (pad buttons are KeyCode names
// too, e.g. "Joystick1Button0"), and read through UnityEngine.Input. Rebindings are kept in PlayerPrefs
// under one key ("cInput_bindings", JSON {action: [primary, secondary]}) and read through on every call, so
// they survive a restart and never go stale when the prefs are swapped (EngineLoop.Reset between tests).
// Not supported: modifier combinations (AddModifier only records the key) and axes.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public static class cInput
{
    public const string PrefsKey = "cInput_bindings";
    const string Waiting = ". . .";

    static readonly List<string> actions = new List<string>();                  // SetKey order
    static readonly Dictionary<string, string[]> defaults = new Dictionary<string, string[]>();
    static readonly HashSet<KeyCode> modifiers = new HashSet<KeyCode>();
    static string savedRaw;
    static Dictionary<string, string[]> saved = new Dictionary<string, string[]>();

    // The rebinding in progress (7-argument ChangeKey), if any.
    static string listenAction;
    static int listenInput;
    static bool listenKeyboard, listenMouseButtons, listenPadButtons;
    static readonly HashSet<KeyCode> heldAtListenStart = new HashSet<KeyCode>();
    static Listener listener;

    public static bool allowDuplicates { get; set; }

    /// <summary>Forgets the actions defined so far and any rebinding in progress; saved bindings stay in PlayerPrefs.</summary>
    public static void Init()
    {
        actions.Clear();
        defaults.Clear();
        modifiers.Clear();
        savedRaw = null;
        listenAction = null;
        allowDuplicates = false;
    }

    public static void AddModifier(KeyCode modifier) { modifiers.Add(modifier); }

    /// <summary>Defines an action with its default inputs; a binding saved earlier wins.</summary>
    public static void SetKey(string action, string primary, string secondary)
    {
        if (!actions.Contains(action)) actions.Add(action);
        defaults[action] = new[] { primary, secondary };
    }

    /// <summary>Rebinds an action and saves it.</summary>
    public static void ChangeKey(string action, string primary, string secondary)
    {
        if (!actions.Contains(action)) actions.Add(action);
        if (listenAction == action) listenAction = null;
        var all = Saved();
        all[action] = new[] { primary ?? "None", secondary ?? "None" };
        Save(all);
    }

    /// <summary>
    /// Waits for the next key or button press (of the kinds allowed) and binds it to input 1 or 2 of the
    /// action. Meanwhile GetText(action, input) returns ". . .". Axes are not listened to.
    /// </summary>
    public static void ChangeKey(string action, int input, bool mouseAxes, bool mouseButtons,
                                 bool joystickAxes, bool joystickButtons, bool keyboard)
    {
        if (input != 1 && input != 2) return;
        if (!actions.Contains(action)) actions.Add(action);
        listenAction = action;
        listenInput = input;
        listenKeyboard = keyboard;
        listenMouseButtons = mouseButtons;
        listenPadButtons = joystickButtons;
        heldAtListenStart.Clear();
        foreach (KeyCode code in Listener.AllCodes)
            if (Input.GetKey(code)) heldAtListenStart.Add(code);   // a press already held does not count
        if (listener == null)
        {
            var go = new GameObject();
            go.name = "cInput";
            listener = go.AddComponent<Listener>();
        }
    }

    public static string GetText(string action, int input)
    {
        if (listenAction != null && listener == null) listenAction = null;   // its object went (EngineLoop.Reset)
        if (listenAction == action && listenInput == input) return Waiting;
        string[] b = Binding(action);
        return b != null && (input == 1 || input == 2) ? b[input - 1] : "";
    }

    /// <summary>The action by its index in the order the actions were defined with SetKey.</summary>
    public static string GetText(int actionIndex, int input)
    {
        return actionIndex >= 0 && actionIndex < actions.Count ? GetText(actions[actionIndex], input) : "";
    }

    public static bool GetButtonDown(string action) { return Any(action, Input.GetKeyDown); }
    public static bool GetButton(string action) { return Any(action, Input.GetKey); }
    public static bool GetButtonUp(string action) { return Any(action, Input.GetKeyUp); }

    static bool Any(string action, Func<KeyCode, bool> test)
    {
        string[] b = Binding(action);
        if (b == null) return false;
        foreach (string name in b)
            if (TryCode(name, out KeyCode code) && test(code)) return true;
        return false;
    }

    static string[] Binding(string action)
    {
        if (action == null) return null;
        if (Saved().TryGetValue(action, out var s)) return s;
        return defaults.TryGetValue(action, out var d) ? d : null;
    }

    static bool TryCode(string name, out KeyCode code)
    {
        code = KeyCode.None;
        return !string.IsNullOrEmpty(name) && Enum.TryParse(name, out code) && code != KeyCode.None;
    }

    static Dictionary<string, string[]> Saved()
    {
        string raw = PlayerPrefs.GetString(PrefsKey, "");
        if (raw != savedRaw)
        {
            savedRaw = raw;
            saved = new Dictionary<string, string[]>();
            try
            {
                var parsed = raw.Length == 0 ? null : JsonConvert.DeserializeObject<Dictionary<string, string[]>>(raw);
                if (parsed != null)
                    foreach (var kv in parsed)
                        if (kv.Value != null && kv.Value.Length == 2) saved[kv.Key] = kv.Value;
            }
            catch (JsonException) { Debug.LogWarning("cInput: saved bindings unreadable, using defaults"); }
        }
        return saved;
    }

    static void Save(Dictionary<string, string[]> all)
    {
        string raw = JsonConvert.SerializeObject(all);
        PlayerPrefs.SetString(PrefsKey, raw);
        savedRaw = null;
    }

    static void Bind(KeyCode code)
    {
        string action = listenAction, name = code.ToString();
        int input = listenInput;
        listenAction = null;
        var b = (string[])Binding(action)?.Clone() ?? new[] { "None", "None" };
        b[input - 1] = name;
        var all = Saved();
        if (!allowDuplicates)                                   // take the input away from other actions
            foreach (string other in actions)
            {
                if (other == action) continue;
                var o = Binding(other);
                if (o == null || (o[0] != name && o[1] != name)) continue;
                o = (string[])o.Clone();
                for (int i = 0; i < 2; i++) if (o[i] == name) o[i] = "None";
                all[other] = o;
            }
        all[action] = b;
        Save(all);
    }

    static bool Accepts(KeyCode code)
    {
        string n = code.ToString();
        if (n.StartsWith("Joystick", StringComparison.Ordinal)) return listenPadButtons;
        if (n.StartsWith("Mouse", StringComparison.Ordinal)) return listenMouseButtons;
        return listenKeyboard;
    }

    /// <summary>The hidden object that watches for the next press while a rebinding waits.</summary>
    class Listener : MonoBehaviour
    {
        internal static readonly KeyCode[] AllCodes = (KeyCode[])Enum.GetValues(typeof(KeyCode));

        void Update()
        {
            if (listenAction == null) return;
            heldAtListenStart.RemoveWhere(c => !Input.GetKey(c));
            foreach (KeyCode code in AllCodes)
            {
                if (code == KeyCode.None || heldAtListenStart.Contains(code) || !Accepts(code)) continue;
                if (Input.GetKeyDown(code)) { Bind(code); return; }
            }
        }

        void OnDestroy()
        {
            if (listener == this) { listener = null; listenAction = null; }
        }
    }
}
