using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    static StringWriter CaptureLog()
    {
        var log = new StringWriter();
        Console.SetOut(log);
        return log;
    }

    [Fact]
    public void ADialogShowsItsTextAndHandsTheAnswerToItsCaller()
    {
        MenuScenes.Boot();
        var answers = new List<int>();
        DialogManager.Instance.play("Delete?", true, answers.Add);
        EngineLoop.Run(2);
        DialogManagerInterface dialog = DialogManagerInterface.Instance;
        Assert.Equal(new[] { "Delete?", "Yes", "" }, MenuScenes.Shown(dialog));
        dialog.chooseChooser(1);
        EngineLoop.Run(2);
        Assert.Equal(new[] { 1 }, answers);

        DialogManager.Instance.unload();
        DialogManager.Instance.play("Deleted.", answers.Add);
        EngineLoop.Run(2);
        Assert.Equal(new[] { "Deleted.", "OK" }, MenuScenes.Shown(DialogManagerInterface.Instance));
        DialogManagerInterface.Instance.chooseChooser(0);
        EngineLoop.Run(2);
        Assert.Equal(new[] { 1, 0 }, answers);
        Assert.Empty(EngineLoop.errors);
    }

    [Fact]
    public void CreditsOpenALinkAndCloseWithEscape()
    {
        MenuScenes.Boot();
        SceneManager.LoadScene("CreditScene", LoadSceneMode.Additive);
        EngineLoop.Run(70);
        StringWriter log = CaptureLog();
        MenuScenes.root.GetComponent<CreditManager>().openURL("https://example.com/artist");
        TestGame.Press(KeyCode.Escape);
        EngineLoop.Run(70);
        Assert.Contains("https://example.com/artist", log.ToString());
        Assert.Equal("cansel", MenuScenes.se.cueName);
        Assert.False(SceneManager.IsLoaded("CreditScene"));
        Assert.Empty(EngineLoop.errors);
    }
}
