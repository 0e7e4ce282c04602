// The start: does Unity's part and no more. Points the data folder at savedata/ beside the build,
// registers the scenes that the boot loads, creates the first scene's object (MySceneManager), runs
// frames until the title menu is up (or for the frame count given as the first argument), then prints
// the texts on screen. The log (Debug.Log) goes to standard output as it happens.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")))
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(AppContext.BaseDirectory, "savedata"));
        int frames = args.Length > 0 ? int.Parse(args[0]) : 0;

        Console.WriteLine("Data folder: " + Application.persistentDataPath
            + (string.IsNullOrEmpty(PlayerPrefs.GetString("SAVE", null)) ? " (no save yet)" : " (save found)"));
        BootScenes.Register();
        new GameObject("MySceneManager").AddComponent<MySceneManager>();

        string percent = null;
        for (int i = 0; frames > 0 ? i < frames : !TitleMenuUp() && i < 6000; i++)
        {
            EngineLoop.Step();
            var text = FirstLoadManager.Instance != null ? BootScenes.Get<Text>(FirstLoadManager.Instance, "persentText") : null;
            if (text != null && text.text != percent) Console.WriteLine("[loading] " + (percent = text.text));
        }

        Console.WriteLine("---- frame " + EngineLoop.frameCount + (TitleMenuUp() ? ": title menu up" : "") + " ----");
        Console.WriteLine("Texts on screen:");
        foreach (var root in BootScenes.roots)
            foreach (var t in root ? root.GetComponentsInChildren<Text>() : new Text[0])
                if (t.enabled && !string.IsNullOrEmpty(t.text))
                    Console.WriteLine("  " + root.name + "/" + t.name + ": " + t.text.Replace(Environment.NewLine, " / "));
        Console.WriteLine(EngineLoop.errors.Count + " error(s)");
        return EngineLoop.errors.Count == 0 && (frames > 0 || TitleMenuUp()) ? 0 : 1;
    }

    /// <summary>The title's main menu is open and faded in.</summary>
    static bool TitleMenuUp()
    {
        var title = TitleUpdate.Instance;
        if (title == null) return false;
        var menu = title.GetComponentInChildren<TitlePageMain>();   // found only while active
        return menu != null && title.canvasGroup.alpha >= 1f;
    }
}
