/*
 * Checks the start menu: first-run saves, panel navigation, the shop carousel, buying and
 * upgrading cars, level and mission choice, steering choice and store links. Tests press named
 * buttons through Do and read labels and shown objects. Several also restart with Commands.Start
 * over the same save folder. That proves values written by SaveData or by a button press come back
 * from PlayerPrefs rather than from memory.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    /// <summary>
    /// The live car settings. Tests change them directly to set up a case and read them back after
    /// a restart.
    /// </summary>
    static CarSettings[] Cars => PlayerData.instance.carSettings;

    [Fact]
    public void M1_FirstStartGives500GoldAndSavedProgressComesBack()
    {
        // A fresh save folder counts as a first start: 500 gold, and the first solo and
        // competition levels open. Key suffix 0 stands for level 1.
        Assert.Equal(500, PlayerData.Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("soloLevel_0"));
        Assert.Equal(1, PlayerPrefs.GetInt("competitionLevel_0"));

        // Gold is saved, zeroed in memory and then restored by restarting over the same folder, so
        // the screen must show 777.
        PlayerData.Gold = 777;
        PlayerData.instance.SaveData();
        PlayerData.Gold = 0;
        Commands.Start(saveFolder);
        Assert.Contains("Gold: 777", Screen);

        // Clear removes the saved gold key.
        Do("context PlayerData Clear");
        Assert.False(PlayerPrefs.HasKey("GoldCurrent"));
    }

    [Fact]
    public void M2_ButtonsOpenTheirPanelsAndRefreshGold()
    {
        // Gold changes behind the menu's back here, so every gold label reading 321 proves that
        // opening a panel refreshes them.
        Do("press PlayButton");
        Assert.True(Shown("MainMenu"));
        PlayerData.Gold = 321;
        Do("press MonsterShowButton", "press JamButton");
        Assert.True(Shown("MonsterJamMenu") && !Shown("MainMenu"));
        Assert.All(MenuManager.instance.goldText, t => Assert.Equal("321", t.text));
        Do("press CompetitionsButton2");
        Assert.True(Shown("CompetitionsMenu") && !Shown("MonsterJamMenu"));
        // Back from solo returns to the main menu, from which Upgrade opens. Each step checks that
        // the new panel shows and the old one is gone.
        Do("press JamButton2", "press SoloBack", "press UpgradeButton");
        Assert.True(Shown("UpgradeMenu") && !Shown("MainMenu"));
        Do("press ShopButton2");
        Assert.True(Shown("ShopMenu") && !Shown("UpgradeMenu"));
        Do("press CompetitionsButton", "press CompetitionsBack", "press ShopButton");
        Assert.True(Shown("ShopMenu") && !Shown("MainMenu"));
    }

    [Fact]
    public void M3_ArrowsSlideTheCarouselOneTweenAtATime()
    {
        // The shop opens on car 0: no left arrow, a price of 0, and the upgrade button in place of
        // buy.
        Do("press PlayButton", "press ShopButton");
        Assert.False(Shown("LeftArrow"));
        Assert.Equal("0", Label("Price"));
        Assert.True(Shown("ShopUpgradeButton") && !Shown("BuyButton"));
        Assert.Equal("1.2", Label("Control2"));

        // Two presses with no wait move only one block. Price 300 belongs to car 1, as M4's
        // purchase shows, so the second press is dropped while the first slide runs.
        Do("press RightArrow", "press RightArrow");
        Assert.Equal("300", Label("Price"));
        Assert.True(Shown("BuyButton") && Shown("LeftArrow") && !Shown("ShopUpgradeButton"));
        // With 0.7 s waits, every press lands. At block index 2 (price 800) the right arrow hides
        // and the container sits at -600, 300 per block. The centred Block3 grows to 1.15 while
        // Block2 is back at 1.
        Do("wait 0.7", "press RightArrow", "wait 0.7");
        Assert.Equal("800", Label("Price"));
        Assert.False(Shown("RightArrow"));
        Assert.Equal(-600, Get<RectTransform>("Container").anchoredPosition.x, 3);
        Assert.Equal(1.15f, Get<RectTransform>("Block3").localScale.x, 3);
        Assert.Equal(1f, Get<RectTransform>("Block2").localScale.x, 3);

        Do("press LeftArrow", "wait 0.7", "press LeftArrow", "wait 0.7");
        var slider = Get<ShopSlider>("ShopMenu");
        // After cutting blocksArr to its first 4 entries, one step right from block 0 already
        // hides the right arrow, so that limit follows the array length.
        slider.blocksArr = slider.blocksArr[..4];
        Do("press RightArrow");
        Assert.True(Shown("LeftArrow") && !Shown("RightArrow"));
    }

    [Fact]
    public void M4_BuyingNeedsEnoughGoldAndLastsIntoTheRace()
    {
        // Car 2 costs 800, more than the 500 gold. The buy press is accepted but leaves the gold
        // and the lock unchanged.
        Do("press PlayButton", "press MonsterShowButton", "press JamButton", "press SoloBack", "press ShopButton",
            "press RightArrow", "wait 0.7", "press RightArrow", "wait 0.7", "press BuyButton");
        Assert.Equal(500, PlayerData.Gold);
        Assert.False(Cars[2].unlock);

        // Car 1 costs 300, so 500 - 300 leaves 200. The car unlocks, becomes the current car, and
        // its panel switches to upgrade.
        Do("press LeftArrow", "wait 0.7", "press BuyButton");
        Assert.Equal(200, PlayerData.Gold);
        Assert.True(Cars[1].unlock && Shown("ShopUpgradeButton"));
        Assert.Equal(1, PlayerData.currentCar);

        // Starting a race neither charges again nor relocks the car, and the bought car brings 150
        // hp into the race.
        Do("press JamButton", "press SoloLevel1", "wait 0.1");
        Assert.Equal(200, PlayerData.Gold);
        Assert.True(Cars[1].unlock);
        Assert.Equal(150, Get<Car>("PlayerCar").hp);
    }

    [Fact]
    public void M5_UpgradesCostMoreEachLevelAndAreSavedAtOnce()
    {
        // Index 2 is control, set to 9 so that one press reaches the cap of 10.
        Cars[0].carUpgrade[2].up = 9;
        Do("press PlayButton", "press UpgradeButton");
        Assert.Equal("50", Label("DurabilityCost"));
        // The first durability level costs 50, taking gold from 500 to 450. The next level is
        // priced 60, and the shop's durability text goes from 100 to 105.
        Do("press DurabilityUpgrade");
        Assert.Equal(450, PlayerData.Gold);
        Assert.Equal("60", Label("DurabilityCost"));
        Assert.Equal("1/10", Label("DurabilityLevel"));
        Assert.Equal("105", MenuManager.instance.shopMenu.GetComponent<ShopMenu>().cars[0].durability.text);

        // At 10 of 10 the control button hides. The restart shows both upgrade levels were saved
        // by the presses alone, with no SaveData call.
        Do("press ControlUpgrade");
        Assert.False(Shown("ControlUpgrade"));
        PlayerData.Gold = 0;
        Commands.Start(saveFolder);
        Assert.Equal(1, Cars[0].carUpgrade[0].up);
        Assert.Equal(10, Cars[0].carUpgrade[2].up);

        // 55 gold pays the 50 for power, leaving 5. That is below the 60 the next durability level
        // costs, so that press is refused.
        PlayerData.Gold = 55;
        Do("press PlayButton", "press ShopButton", "press ShopUpgradeButton", "press PowerUpgrade");
        Assert.Equal(5, PlayerData.Gold);
        Assert.StartsWith("refused", Commands.Run("press DurabilityUpgrade"));
    }

    [Fact]
    public void M6_OpenSoloLevelsStartTheRaceLockedOnesDoNothing()
    {
        Do("press PlayButton", "press MonsterShowButton", "press JamButton");
        // The 30th solo label reads 30, and on a fresh save only level 1's lock image is off.
        Assert.Equal("30", Label("SoloLabel30"));
        Assert.False(Get<Image>("SoloLock1").enabled);
        Assert.True(Get<Image>("SoloLock2").enabled);
        // A locked level accepts the press but stays on the menu.
        Do("press SoloLevel2");
        Assert.True(Shown("MonsterJamMenu"));

        // Opening level 5 by its key (suffix 4) makes its button load the game scene in solo mode
        // at zero-based level 4.
        PlayerPrefs.SetInt("soloLevel_4", 1);
        Do("press SoloLevel5");
        Assert.Equal("game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(GameModes.SOLO, PlayerData.instance.currentMode);
        Assert.Equal(4, PlayerData.instance.soloCurrentLevel);
    }

    [Fact]
    public void M7_OpenCompetitionLevelsStartTheRaceLockedOnesDoNothing()
    {
        Do("press PlayButton", "press MonsterShowButton", "press CompetitionsButton");
        Assert.Equal("2", Label("CompetitionLabel2"));
        Assert.False(Get<Image>("CompetitionLock1").enabled);
        Assert.True(Get<Image>("CompetitionLock2").enabled);
        // SetInteractable turns locked buttons non-interactable, so their presses are refused, and
        // hides the lock of the open level.
        Object.FindObjectOfType<CompetitionsLevels>().SetInteractable();
        Assert.False(Get<Button>("CompetitionLevel2").interactable);
        Assert.False(Shown("CompetitionLock1"));
        Assert.StartsWith("refused", Commands.Run("press CompetitionLevel2"));

        // Open level 1 starts competition mode at zero-based level 0 and brings a
        // CompetitionManager into the scene.
        Do("press CompetitionLevel1", "wait 0.1");
        Assert.Equal(GameModes.COMPETITIONS, PlayerData.instance.currentMode);
        Assert.Equal(0, PlayerData.instance.competitionCurrentLevel);
        Assert.NotNull(Object.FindObjectOfType<CompetitionManager>());
    }

    [Fact]
    public void M8_MissionLevelsOpenUpToTheHighestAndStartTheGame()
    {
        // On a fresh save only mission 1 is interactable. With openAllLevels set, reopening the
        // panel enables mission 40 too and turns its lock off.
        Do("press PlayButton", "press MissionsButton");
        Assert.True(Get<Button>("Mission1").interactable);
        Assert.False(Get<Button>("Mission2").interactable);
        MenuManager.instance.openAllLevels = true;
        Do("press MissionsButton");
        Assert.True(Get<Button>("Mission40").interactable);
        Assert.False(Get<Image>("MissionLock40").enabled);

        // Choosing mission 3 sets missionLevel to 3 before the game scene loads, and the restart
        // proves the value was saved.
        Do("press Mission3");
        Assert.Equal(3, PlayerData.missionLevel);
        Assert.Equal("game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        PlayerData.missionLevel = 0;
        Commands.Start(saveFolder);
        Assert.Equal(3, PlayerData.missionLevel);
    }

    [Fact]
    public void M9_SteeringChoiceIsSavedAndUsedInTheRace()
    {
        // The press alone saves steering type 2. In a race it means accelerometer steering without
        // the wheel.
        Do("press PlayButton", "press Steering2");
        Commands.Start(saveFolder);
        Assert.Equal(2, PlayerData.instance.steeringType);
        StartRace("Solo", 1);
        var control = Get<RCCCarControllerV2>("PlayerCar");
        Assert.True(control.useAccelerometerForSteer);
        Assert.False(control.steeringWheelControl);
    }

    [Fact]
    public void M10_StoreLinksOpenThePublisherAndTheGamePage()
    {
        // Both buttons go through OpenURL, whose address appears in the captured console log.
        Do("press FreeGamesButton", "press RateUsButton");
        Assert.Contains("OpenURL: market://search?q=pub:Bluepeak+Labs", log.ToString());
        Assert.Contains("OpenURL: market://details?id=com.zalteza.game", log.ToString());
    }
}
