using StandIn;
using Xunit;

public class RaceTests : Play
{
    static RCCCarControllerV2 PlayerControl => Engine.Find("PlayerCar").GetComponent<RCCCarControllerV2>();

    [Fact]
    public void G1_CountdownThenControlWithHpFromUpgrades()
    {
        Do("press PlayButton", "press MonsterShowButton", "press JamButton", "press SoloBack",
            "press ShopButton", "press ShopUpgradeButton", "press DurabilityUpgrade", "press JamButton", "press SoloLevel1", "wait 0.1");
        foreach (var shown in new[] { "3", "2", "1", "GO!" })
        {
            Do("wait 1");
            Assert.Equal(shown, Label("Countdown"));
            Assert.False(PlayerControl.canControl);
        }
        Do("wait 1");
        Assert.True(PlayerControl.canControl);
        Assert.DoesNotContain("Countdown", Screen);
        Assert.Contains("HP0: [105/105]", Screen);
    }
}
