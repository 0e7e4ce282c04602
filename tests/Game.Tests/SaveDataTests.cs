using UnityEngine;
using Xunit;

public class SaveDataTests
{
    static SaveDataManager Reopen()
    {
        TestGame.Restart();
        return SaveDataManager.Instance;
    }

    [Fact]
    public void FirstStartWritesAnEncryptedSaveThatARestartReadsBack()
    {
        TestGame.Fresh();
        SaveDataManager save = SaveDataManager.Instance;
        string written = PlayerPrefs.GetString("SAVE", null);
        Assert.False(string.IsNullOrEmpty(written));
        Assert.DoesNotContain("game_data", written);
        Assert.Contains("game_data", EncryptSave.Decrypt(written));
        Assert.Equal('}', EncryptSave.Decrypt(written)[^1]);

        save.getGameData().deathCount = 7;
        save.getGameData().lastWorld = WorldObject.World.Red.ToString();
        save.getWorld(WorldObject.World.Red).getPiece(2);
        save.save();

        SaveDataManager again = Reopen();
        Assert.NotSame(save, again);
        Assert.Equal(7, again.getGameData().deathCount);
        Assert.Equal("Red", again.getGameData().lastWorld);
        Assert.True(again.getWorld(WorldObject.World.Red).pieceTakenCheck(2));
    }

    [Fact]
    public void ACorruptSaveIsReplacedByAFreshOne()
    {
        TestGame.Fresh();
        PlayerPrefs.SetString("SAVE", "not a save");
        SaveDataManager save = SaveDataManager.Instance;
        Assert.Equal(0, save.getGameData().deathCount);
        Assert.Contains("game_data", EncryptSave.Decrypt(PlayerPrefs.GetString("SAVE", null)));

        PlayerPrefs.SetString("SAVE", EncryptSave.Encrypt("{ broken json"));
        Assert.Equal(SaveDataManager.GameProgress.EDEN, Reopen().getGameData().gameProgress);
        Assert.Contains("game_data", EncryptSave.Decrypt(PlayerPrefs.GetString("SAVE", null)));
    }

    [Fact]
    public void ClearingKeepsOptionsAndRecordsAndAHardClearOnlyTheOptions()
    {
        TestGame.Fresh();
        SaveDataManager save = SaveDataManager.Instance;
        save.getBaseData().opBgmVolume = 0.2f;
        save.getGameData().deathCount = 3;
        save.getRecordData().unlockedTimeAttack = true;
        save.getTrophyData().unlock(SaveDataManager.TrophyData.Trophy.CLEAR_NORMAL);

        save.gameSaveDataClear();
        SaveDataManager again = Reopen();
        Assert.Equal(0, again.getGameData().deathCount);
        Assert.True(again.getRecordData().unlockedTimeAttack);
        Assert.True(again.getTrophyData().isActivated(SaveDataManager.TrophyData.Trophy.CLEAR_NORMAL));

        again.saveDataHardClear();
        SaveDataManager hard = Reopen();
        Assert.Equal(0.2f, hard.getBaseData().opBgmVolume);
        Assert.False(hard.getRecordData().unlockedTimeAttack);
        Assert.False(hard.getTrophyData().isActivated(SaveDataManager.TrophyData.Trophy.CLEAR_NORMAL));
    }

    [Fact]
    public void ASpeedRunWritesNothing()
    {
        TestGame.Fresh();
        Assert.NotNull(SaveDataManager.Instance);
        string before = PlayerPrefs.GetString("SAVE", null);
        InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.SpeedRun;
        SaveDataManager run = SaveDataManager.Instance;
        run.getGameData().deathCount = 9;
        run.save();
        Assert.Equal(before, PlayerPrefs.GetString("SAVE", null));
        InterfaceManager.Instance.gameMode = InterfaceManager.GameMode.Story;
        Assert.Equal(0, SaveDataManager.Instance.getGameData().deathCount);
    }
}
