using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BootTests
{
    [Fact]
    public void BootRunsFromMySceneManagerToTheTitleMenu()
    {
        TestGame.Fresh();
        BootScenes.Register();

        new GameObject("MySceneManager").AddComponent<MySceneManager>();
        Text percent = null;
        TitlePageMain menu = null;
        bool up = EngineLoop.RunUntil(() =>
        {
            if (FirstLoadManager.Instance != null) percent = BootScenes.Get<Text>(FirstLoadManager.Instance, "persentText");
            menu = TitleUpdate.Instance != null ? TitleUpdate.Instance.GetComponentInChildren<TitlePageMain>() : null;
            return menu != null;   // found only once the menu is active
        }, 3000);

        Assert.True(up, "the title menu did not come up");
        Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("SAVE", null)));
        Assert.Equal(Application.systemLanguage == SystemLanguage.Japanese ? LanguageManager.LanguageType.Japanese : LanguageManager.LanguageType.English,
            LanguageManager.Instance.getLanguage());
        string gameStart = menu.GetComponentsInChildren<MenuManagerNode>()[0].getText().text;
        Assert.False(string.IsNullOrEmpty(gameStart));
        Assert.Equal(LanguageManager.Instance.getUIArray()["title_menu1"], gameStart);
        Assert.Equal("100%", percent.text);
        Assert.True(menu.running);
        Assert.Empty(EngineLoop.errors);
    }
}
