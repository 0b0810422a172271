using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void M1_FirstStartGives500GoldAndSavedProgressComesBack()
    {
        Assert.Equal(500, PlayerData.Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("soloLevel_0"));
        Assert.Equal(1, PlayerPrefs.GetInt("competitionLevel_0"));

        PlayerData.Gold = 777;
        PlayerData.instance.SaveData();
        PlayerData.Gold = 0;
        Commands.Start(saveFolder);
        Assert.Contains("Gold: 777", Screen);

        Do("context PlayerData Clear");
        Assert.False(PlayerPrefs.HasKey("GoldCurrent"));
    }
}
