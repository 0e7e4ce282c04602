using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests
{
    static readonly (LanguageManager.Category cat, Type keys)[] Categories =
    {
        (LanguageManager.Category.WorldName, typeof(LanguageManager.WorldName)), (LanguageManager.Category.CharaName, typeof(LanguageManager.CharaName)),
        (LanguageManager.Category.UI, typeof(LanguageManager.UI)), (LanguageManager.Category.Config, typeof(LanguageManager.Config)),
        (LanguageManager.Category.TrophyText, typeof(LanguageManager.TrophyText)), (LanguageManager.Category.PauseMenu, typeof(LanguageManager.PauseMenu)),
        (LanguageManager.Category.FoundPiece, typeof(LanguageManager.FoundPiece)), (LanguageManager.Category.XkeyText, typeof(LanguageManager.XkeyText)),
        (LanguageManager.Category.StatusScreen, typeof(LanguageManager.StatusScreen)), (LanguageManager.Category.Tutorial, typeof(LanguageManager.Tutorial)),
        (LanguageManager.Category.ClearScreen, typeof(LanguageManager.ClearScreen)), (LanguageManager.Category.Talking, typeof(LanguageManager.Talking)),
        (LanguageManager.Category.Hint, typeof(LanguageManager.Hint)), (LanguageManager.Category.Ending, typeof(LanguageManager.Ending)),
        (LanguageManager.Category.SpeedRun, typeof(LanguageManager.SpeedRun)), (LanguageManager.Category.FullRun, typeof(LanguageManager.FullRun)),
    };

    [Fact]
    public void EveryKeyHasATextInBothLanguagesAndSwitchingReloads()
    {
        TestGame.Fresh();
        LanguageManager lm = LanguageManager.Instance;
        lm.loadAll();
        var yes = new List<string>();
        foreach (var lang in new[] { LanguageManager.LanguageType.Japanese, LanguageManager.LanguageType.English })
        {
            lm.setLanguage(lang);
            foreach (var (cat, keys) in Categories)
            {
                Dictionary<string, string> texts = lm.getWithString(cat);
                Assert.Equal(Enum.GetNames(keys), texts.Keys);
                foreach (var pair in texts) Assert.False(string.IsNullOrWhiteSpace(pair.Value), cat + "." + pair.Key);
            }
            yes.Add(lm.getText(LanguageManager.UI.yes));
        }
        Assert.NotEqual(yes[0], yes[1]);
        Assert.Same(lm.getUIArray(), lm.getWithString(LanguageManager.Category.UI));
        Assert.Equal(lm.getUIArray()["yes"], lm.getText(LanguageManager.UI.yes));
    }

    [Fact]
    public void ALanguageTextComponentShowsItsKeys()
    {
        TestGame.Fresh();
        new GameObject("cache").AddComponent<PrefabCacheManager>();
        LanguageManager.Instance.loadAll();
        LanguageManager.Instance.setLanguage(LanguageManager.LanguageType.English);
        var holder = new GameObject("label");
        holder.SetActive(false);
        Text text = holder.AddComponent<Text>();
        holder.AddComponent<LanguageText>().Set("categoryName", "UI").Set("handleIDNames", new[] { "yes" }).Set("texts", new[] { text });
        holder.SetActive(true);
        Assert.Equal(LanguageManager.Instance.getText(LanguageManager.UI.yes), text.text);
    }

    [Fact]
    public void AnUnknownSavedLanguageFallsBackToEnglish()
    {
        TestGame.Fresh();
        Application.systemLanguage = SystemLanguage.Japanese;
        SaveDataManager.Instance.getBaseData().languageType = "Klingon";
        InitializeManager.Init();
        Assert.Equal(LanguageManager.LanguageType.English, LanguageManager.Instance.getLanguage());

        TestGame.Restart();
        Application.systemLanguage = SystemLanguage.Japanese;
        SaveDataManager.Instance.getBaseData().languageType = "";
        InitializeManager.Init();
        Assert.Equal(LanguageManager.LanguageType.Japanese, LanguageManager.Instance.getLanguage());
    }
}
