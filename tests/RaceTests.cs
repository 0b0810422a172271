/*
 * Plays races in the game scene through the Play helpers. Covered are the countdown and upgrade
 * effects, solo and competition laps and rewards, bullets, ramming, pause, retry and next mission,
 * rescue, touch input, steering types, the rate prompt, tournament draws and reward values. Races
 * are entered with StartRace or by menu presses, moved on with wait lines, and driven by enter,
 * exit, hit, down and up lines naming objects. Results are read from labels, the screen dump, gold
 * and PlayerPrefs keys.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using Xunit;

public class RaceTests : Play
{
    /// <summary>
    /// Looked up on each use, so after Retry or a new scene it reads the current player car.
    /// </summary>
    static RCCCarControllerV2 PlayerControl => Get<RCCCarControllerV2>("PlayerCar");
    /// <summary>
    /// Whichever pedestrian kind is active: Citizen(Clone) if any, else Walker(Clone).
    /// </summary>
    static string Citizen => Count("Citizen(Clone)") > 0 ? "Citizen(Clone)" : "Walker(Clone)";

    /// <summary>
    /// Moves the numbered rival through the finish trigger once per lap. Unlike the player's Lap,
    /// no checkpoints are crossed, and the tests count each pass as a rival lap.
    /// </summary>
    static void RivalLaps(int rival, int laps)
    {
        for (int i = 0; i < laps; i++) Do($"enter RivalCar(Clone)#{rival} Finish", $"exit RivalCar(Clone)#{rival} Finish");
    }

    [Fact]
    public void G1_CountdownThenControlWithHpFromUpgrades()
    {
        // Buys one level each of durability and power and two of control for car 0 before the
        // race.
        Do("press PlayButton", "press MonsterShowButton", "press JamButton", "press SoloBack", "press ShopButton",
            "press ShopUpgradeButton", "press DurabilityUpgrade", "press PowerUpgrade", "press ControlUpgrade", "press ControlUpgrade",
            "press JamButton", "press SoloLevel1", "wait 0.1");
        Assert.Contains("Ad requested", log.ToString());
        // Each countdown second shows the next of 3, 2, 1 and GO! while control stays locked. The
        // fifth second hands over control and removes the countdown.
        foreach (var shown in new[] { "3", "2", "1", "GO!" })
        {
            Do("wait 1");
            Assert.Equal(shown, Label("Countdown"));
            Assert.False(PlayerControl.canControl);
        }
        Do("wait 1");
        Assert.True(PlayerControl.canControl);
        Assert.DoesNotContain("Countdown", Screen);
        // The upgrades show up as 105 of 105 hp, 1050 engine torque and a steer helper of 1.05.
        Assert.Contains("HP0: [105/105]", Screen);
        Assert.Equal(1050, PlayerControl.engineTorque, 3);
        Assert.Equal(1.05f, PlayerControl.steerHelper, 3);
        Assert.Equal(1, GameManager.instance.difficulty);
        Assert.True(Shown("Track1"));
    }

    [Fact]
    public void G2_SoloLapsNeedEveryCheckpointAndAWinPaysAndOpensTheNextLevel()
    {
        StartRace("Solo", 1);
        // Level 1 allows 5:00 and spawns 16 pedestrians of the two kinds together.
        Assert.Equal("05:00", Label("TimerLabel"));
        Assert.Equal(16, Count("Citizen(Clone)") + Count("Walker(Clone)"));
        // Crossing the finish with no checkpoints counts no lap. The clock, which runs only after
        // the countdown, has used one second of the 5 s wait.
        Do("wait 5", "enter PlayerCar Finish", "exit PlayerCar Finish", "enter " + Citizen + " PlayerCar");
        Assert.Equal("Lap: 0/5", Label("LapLabel"));
        Assert.Equal("04:59", Label("TimerLabel"));
        Lap();
        Assert.Equal("Lap: 1/5", Label("LapLabel"));
        // Five laps win: 111 gold is paid on top of 500, and the key for level 2 (suffix 1) is
        // set.
        for (int i = 0; i < 4; i++) Lap();
        Assert.True(Shown("WinMenu"));
        Assert.Equal("111", Label("Reward"));
        Assert.Equal(611, PlayerData.Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("soloLevel_1"));
    }

    [Fact]
    public void G2_HarderSoloLevelsHaveMoreLapsAndATimeoutPaysAConsolation()
    {
        // Level 21 has 7 laps and 5:15. Waiting 318 s after the countdown runs out the clock, and
        // the lose menu pays a consolation of 41 gold.
        StartRace("Solo", 21);
        Assert.Equal("Lap: 0/7", Label("LapLabel"));
        Assert.Equal("05:15", Label("TimerLabel"));
        Do("wait 5", "enter " + Citizen + " PlayerCar", "wait 318");
        Assert.True(Shown("LoseMenu"));
        Assert.Equal("consolation prize: 41", Label("LoseReward"));
        Assert.Equal(541, PlayerData.Gold);
    }

    [Fact]
    public void G2_BulletsFlyFromTheNearestPointAndEnoughHitsEndTheRace()
    {
        StartRace("Solo", 1);
        // The first volley comes between 5.9 s and 6.1 s: 10 bullets, the first of them placed at
        // BulletPoint2.
        Do("wait 5.9");
        Assert.Equal(0, Count("Bullet(Clone)"));
        Do("wait 0.2");
        Assert.Equal(10, Count("Bullet(Clone)"));
        Assert.Equal(Engine.Find("BulletPoint2").transform.position.ToString(), Engine.Find("Bullet(Clone)").transform.position.ToString());
        // Each hit takes 20 of 100 hp, so five hits reach 0. The lose menu appears 1.6 s later
        // with no reward label and sets the time scale to 0.
        Do("hit Bullet(Clone) PlayerCar");
        Assert.Contains("HP0: [80/100]", Screen);
        for (int i = 0; i < 4; i++) Do("hit Bullet(Clone) PlayerCar");
        Assert.False(Shown("LoseMenu"));
        Do("wait 1.6");
        Assert.True(Shown("LoseMenu") && !Shown("LoseReward"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void G3_RivalsInTheStandingsAndAPlaceBehindFinishedRivalsPays()
    {
        // Level 1 has 3 rivals; standings slots 2 to 4 hold their names, and info entry 2 shows
        // D-Bell with sprite Avatar2.
        StartRace("Competition", 1);
        Assert.Equal(3, Count("RivalCar(Clone)"));
        Assert.Equal(new[] { "Barry", "D-Bell", "Fookan" }, new[] { 2, 3, 4 }.Select(i => Label("Name" + i)));
        Assert.Equal("D-Bell", Engine.Find("InfoName", 2).GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Avatar2", Engine.Find("InfoAvatar", 2).GetComponent<UnityEngine.UI.Image>().overrideSprite.name);

        // Rival 2 passes two progress points and the player only one. So rival 2's row,
        // PlayerInfo3, is ordered ahead of the player's PlayerInfo0.
        Do("enter RivalCar(Clone)#2 Progress1(Clone)#2", "enter RivalCar(Clone)#2 Progress2(Clone)#2", "enter PlayerCar Progress1");
        Assert.Equal(new[] { "PlayerInfo3", "PlayerInfo0" }, Enumerable.Range(0, 2).Select(i => Engine.Find("Standings").transform.GetChild(i).name));

        // Rival 1 finishes after 3 laps and rival 2 after 3. With two rivals ahead, the player's
        // finish pays 80 and opens competition level 2.
        RivalLaps(1, 3);
        RivalLaps(2, 2);
        Assert.Equal(1, GameManager.instance.competitionManager.rivalFinished);
        RivalLaps(2, 1);
        for (int i = 0; i < 3; i++) Lap();
        Assert.Equal("80", Label("Reward"));
        Assert.Equal(580, PlayerData.Gold);
        Assert.Equal(1, PlayerPrefs.GetInt("competitionLevel_1"));
    }

    [Fact]
    public void G3_ThreeRivalsFinishedFirstIsALoss()
    {
        // Level 11 has 5 rivals and 4 laps. With three of them finished first, the player's finish
        // is a loss: no gold, and the key for level 12 (suffix 11) stays 0.
        StartRace("Competition", 11);
        Assert.Equal(5, Count("RivalCar(Clone)"));
        for (int rival = 1; rival <= 3; rival++) RivalLaps(rival, 4);
        for (int i = 0; i < 4; i++) Lap();
        Do("wait 1.6");
        Assert.True(Shown("LoseMenu") && !Shown("WinMenu"));
        Assert.Equal(500, PlayerData.Gold);
        Assert.Equal(0, PlayerPrefs.GetInt("competitionLevel_11"));
    }

    [Fact]
    public void G4_RammingAtSpeedWrecksARivalThatDropsACoin()
    {
        StartRace("Competition", 1);
        // Contact before the car has moved leaves the first rival's hp at 100.
        var rival = Get<Car>("RivalCar(Clone)");
        Do("wait 5", "enter PlayerCar CarBody#2", "wait 1");
        Assert.Equal(100, rival.hp);
        Do("down Gas", "wait 2");
        // After 2 s of gas, each of the 20 rams hurts the rival: smoke shows from hit 6 and fire
        // from hit 14. By hit 20 it explodes at 0 hp, counts as destroyed and leaves one coin.
        for (int hit = 1; hit <= 20; hit++)
        {
            Do("enter PlayerCar CarBody#2", "wait 1");
            Assert.Equal(hit >= 6, rival.smoke.activeSelf);
            Assert.Equal(hit >= 14, rival.fire.activeSelf);
        }
        Assert.True(rival.exp.activeSelf);
        Assert.Equal("InfoHP: [0/100]", Screen.Split('\n').First(l => l.StartsWith("InfoHP")).Trim());
        Assert.Equal(1, GameManager.instance.competitionManager.destroyEnemies);
        Assert.Equal(1, Count("Coin(Clone)"));
    }

    [Fact]
    public void G5_PauseResumeRetryNextMissionAndMenu()
    {
        StartRace("Solo", 1);
        // Pausing freezes the lap timer and swaps the HUD for the pause menu. Resuming lets the
        // timer fall again.
        Do("wait 6", "press PauseButton");
        var timer = GameManager.instance.soloManager.timerOnLap;
        Do("wait 2");
        Assert.Equal(timer, GameManager.instance.soloManager.timerOnLap);
        Assert.True(Shown("PauseMenu") && !Shown("HUD"));
        Do("press ResumeButton", "wait 1");
        Assert.True(GameManager.instance.soloManager.timerOnLap < timer);
        Assert.True(Shown("HUD") && !Shown("PauseMenu"));

        var first = GameManager.instance;
        // Retry reloads the scene, giving a new GameManager and a time scale back at 1.
        Do("press PauseButton", "press PauseRetryButton", "wait 0.1");
        Assert.NotSame(first, GameManager.instance);
        Assert.Equal(1, Time.timeScale);

        var mission = PlayerData.missionLevel;
        // After a win, Next Mission moves to solo level index 1, one mission further, with Track2
        // shown in place of Track1.
        for (int i = 0; i < 5; i++) Lap();
        Do("wait 0.1", "press NextMissionButton", "wait 0.1");
        Assert.Equal(1, PlayerData.instance.soloCurrentLevel);
        Assert.Equal(mission + 1, PlayerData.missionLevel);
        Assert.True(Shown("Track2") && !Shown("Track1"));

        Do("press PauseButton", "press PauseMenuButton");
        Assert.True(Shown("StartMenu"));
    }

    [Fact]
    public void G6_RescueReturnsTheCarToTheLastCheckpointStopped()
    {
        StartRace("Solo", 1);
        var car = Engine.Find("PlayerCar");
        // Before any checkpoint, rescue puts the car on the mission's first spawn point. After
        // CheckPoint2 it goes to Track1's child 2 with its velocity near zero.
        Do("wait 5", "down Gas", "wait 1", "press RescueButton");
        Assert.Equal(GameManager.instance.currentMission.spawnPoint[0].position.ToString(), car.transform.position.ToString());
        Do("enter PlayerCar CheckPoint2", "up Gas", "wait 1", "press RescueButton");
        Assert.Equal(Engine.Find("Track1").transform.GetChild(2).position.ToString(), car.transform.position.ToString());
        Assert.Equal(0, car.GetComponent<Rigidbody>().velocity.magnitude, 1);
    }

    [Fact]
    public void G7_TouchButtonsRampTheInputAndTheSpeedFollows()
    {
        StartRace("Solo", 1);
        var user = Get<TestCarUserControl>("PlayerCar");
        // Gas ramps v up: partway after 0.1 s, 1 after 1.1 s. Brake then gives -1 and slows the
        // car, and Right gives h 1 and turns it.
        Do("down Gas", "wait 0.1");
        Assert.InRange(user.v, 0.1f, 0.9f);
        Do("wait 1");
        Assert.Equal(1, user.v);
        var speed = user.currentSpeed;
        Assert.True(speed > 5);
        Do("up Gas", "down Brake", "wait 0.5");
        Assert.Equal(-1, user.v);
        Assert.True(user.currentSpeed < speed);
        Do("up Brake", "down Right", "wait 0.5");
        Assert.Equal(1, user.h);
        Assert.NotEqual(0, Engine.Find("PlayerCar").transform.localEulerAngles.y);
    }

    [Fact]
    public void G8_SteeringTypesSwitchTheControls()
    {
        StartRace("Solo", 1);
        // Steering 1 uses the wheel and hides the arrows; steering 3 uses neither wheel nor
        // accelerometer, and the pause press records the choice.
        Do("press PauseButton", "press Steering1");
        Assert.True(PlayerControl.steeringWheelControl && !PlayerControl.useAccelerometerForSteer);
        Assert.False(PlayerControl.leftArrowUI.gameObject.activeSelf || PlayerControl.rightArrowUI.gameObject.activeSelf);
        Do("press Steering3");
        Assert.False(PlayerControl.steeringWheelControl || PlayerControl.useAccelerometerForSteer);
        Assert.Equal(3, PlayerData.instance.steeringType);
    }

    [Fact]
    public void G9_RatePromptAfterAWinAtMissionLevelsOneThreeAndFive()
    {
        // With missionLevel 2 saved, a win brings no prompt. Next Mission raises it to 3, and the
        // win there does.
        PlayerData.missionLevel = 2;
        PlayerData.instance.SaveData();
        StartRace("Solo", 1);
        for (int i = 0; i < 5; i++) Lap();
        Do("wait 0.1");
        Assert.DoesNotContain("Rate prompt", log.ToString());
        Do("press NextMissionButton", "wait 0.1");
        for (int i = 0; i < 5; i++) Lap();
        Do("wait 0.1");
        Assert.Contains("Rate prompt", log.ToString());
    }

    [Fact]
    public void G10_TournamentPicksOneOfTheFirstThreeMissionsOfAGroup()
    {
        PlayerData.instance.currentMode = GameModes.TOURNAMENTS;
        // Init always switches on Track1; a draw other than Track1 shows the tournament's own pick.
        for (int load = 1; ; load++)
        {
            // Each load must draw the first three children of either the jam or the competition
            // group. The loop fails if 20 loads go by without another mission switched on.
            UnityEngine.SceneManagement.SceneManager.LoadScene("game");
            Do("wait 0.1");
            var missions = GameManager.instance.missions;
            var group = missions[0].transform.parent;
            Assert.Contains(group.gameObject, new[] { GameManager.instance.jamObject, GameManager.instance.competitionObject });
            Assert.Equal(Enumerable.Range(0, 3).Select(group.GetChild), missions.Select(m => m.transform));
            if (missions.Any(m => m.gameObject.activeSelf && m != GameManager.instance.currentMission)) break;
            Assert.True(load < 20, "no mission of the group was switched on");
        }
    }

    [Fact]
    public void G11_RewardsByPlaceAndByWin()
    {
        StartRace("Solo", 1);
        var game = GameManager.instance;
        PlayerData.instance.soloCurrentLevel = 2;
        // At solo level index 2, a win pays 330, a loss 120 and GetReward(2) 0. At competition
        // level index 3, GetReward(2) pays 480 and the bool form pays 0.
        Assert.Equal(330, game.GetReward(true));
        Assert.Equal(120, game.GetReward(false));
        Assert.Equal(0, game.GetReward(2));
        PlayerData.instance.currentMode = GameModes.COMPETITIONS;
        PlayerData.instance.competitionCurrentLevel = 3;
        Assert.Equal(480, game.GetReward(2));
        Assert.Equal(0, game.GetReward(true));
    }
}
