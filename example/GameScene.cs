/*
 * Builds the game scene's objects in one pass, as a loaded scene file would present them, and
 * wires their fields. A GameManager receives the camera, the player and rival cars, six missions
 * (Track1 to Track3 under JamTracks, Track4 to Track6 under CompetitionTracks), both race
 * managers, the HUD and the pause, win and lose menus. Prefab templates for coins, debris, sounds,
 * bullets and citizens are stored on the managers for the scripts to instantiate. Objects that
 * scripts switch on later, such as the managers, menus and missions, are created inactive.
 * Commands.Start registers Build as the "game" scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Vehicles.Car;
using static Kit;

/// <summary>The game scene as the scene file would hold it: the cars, six missions, the race
/// managers, the HUD and the menus, with the prefab templates that the scripts instantiate.</summary>
static class GameScene
{
    /// <summary>
    /// Number of standings rows. Row 0 is the player's and is labelled "You", and its HP bar also
    /// becomes the solo manager's slider. The competition manager gets all nine bars and nine
    /// avatar sprites.
    /// </summary>
    public const int Standings = 9;

    public static void Build()
    {
        var gm = Obj("GameManager").AddComponent<GameManager>();
        gm.RCCcam = Obj("Camera").AddComponent<RCCCarCamera>();
        gm.RCCcam.gameObject.At(0, 20, -30);
        gm.applauseSnd = Obj("Applause").AddComponent<AudioSource>();
        // Three meshes, CarMesh1 to CarMesh3, one per MenuScene car. The three Paint materials are
        // shared by the player's body, the rival, the statue and the citizens.
        gm.Cars = Assets<Mesh>("CarMesh", MenuScene.Cars);
        var materials = Assets<Material>("Paint", 3);

        // The coin template gets rotationSpeed 90 and an ObjectDestoyer lifeTime of 10. Debris
        // below makes the cube and sound templates the same way, with lifetimes of 3 and 2.
        gm.coin = StandIn.Engine.MakeTemplate(new GameObject("Coin"));
        gm.coin.AddComponent<Rotator>().rotationSpeed = 90;
        gm.coin.AddComponent<ObjectDestoyer>().lifeTime = 10;
        gm.cubes = new[] { Debris("Cube1", 3), Debris("Cube2", 3) };
        gm.expSound = Debris("ExplosionSound", 2);
        gm.expSound.AddComponent<AudioSource>();
        gm.humanDeathSound = Debris("DeathSound", 2);
        gm.humanDeathSound.AddComponent<AudioSource>();

        var canvas = Ui("Canvas", null);
        var hud = gm.RssCanvas = Ui("HUD", canvas);
        gm.countdownLabel = Label("Countdown", hud);
        // pauseButton keeps the GameObject rather than the Button. The rescue button gets no
        // persistent listener here.
        gm.pauseButton = Btn("PauseButton", hud, gm.PauseButton).gameObject;
        gm.rescueButton = Btn("RescueButton", hud);
        // A single Timer, created inactive, is shared as timerGo by both the solo and the
        // competition manager.
        var timer = Ui("Timer", hud, false);
        Label("TimerLabel", timer);
        Label("LapLabel", timer);
        var standings = Ui("Standings", hud);
        var hpSliders = new Slider[Standings];
        // Each row starts inactive with a full HP bar of 100. For example, i = 3 gives row
        // PlayerInfo3 with children Name3, HP3 and Avatar3, and an empty name.
        for (int i = 0; i < Standings; i++)
        {
            var row = Ui("PlayerInfo" + i, standings, false);
            row.AddComponent<PlayerInfo>();
            Label("Name" + i, row, i == 0 ? "You" : "");
            hpSliders[i] = Bar("HP" + i, row, 100);
            Img("Avatar" + i, row);
        }
        var leftArrow = Img("SteerLeftArrow", hud);
        var rightArrow = Img("SteerRightArrow", hud);

        // The player car is built first because userControl below is taken from its
        // TestCarUserControl.
        var car = BuildPlayerCar(gm, leftArrow, rightArrow, materials);
        var controls = Ui("MobileButtons", hud).AddComponent<MobileButtons>();
        controls.gasButton = Ui("Gas", hud).AddComponent<UIController>();
        controls.brakeButton = Ui("Brake", hud).AddComponent<UIController>();
        controls.leftButton = Ui("Left", hud).AddComponent<UIController>();
        controls.rightButton = Ui("Right", hud).AddComponent<UIController>();
        controls.userControl = car.GetComponent<TestCarUserControl>();
        gm.rivalCar = BuildRivalCar(gm, materials);

        gm.jamObject = Obj("JamTracks");
        gm.competitionObject = Obj("CompetitionTracks");
        // Range 1..6 gives Track1 to Track6. Tracks with n <= 3 go under JamTracks, so
        // trackTypes[0..2] are jam missions and trackTypes[3..5] are competition missions.
        gm.trackTypes = Enumerable.Range(1, 6)
            .Select(n => BuildMission("Track" + n, n <= 3 ? gm.jamObject : gm.competitionObject, n)).ToArray();

        var solo = gm.soloManager = Obj("SoloManager", null, false).AddComponent<SoloManager>();
        solo.timerGo = timer;
        solo.hpSlider = hpSliders[0];
        // Four bullet points, each 20 units up; for example, BulletPoint2 sits at (50, 20, -60).
        // Their transforms become bulletPoints in this order.
        solo.bulletPoints = new[] { (-80, -80), (50, -60), (70, 70), (-60, 60) }
            .Select((p, i) => { var point = Obj("BulletPoint" + (i + 1)); point.At(p.Item1, 20, p.Item2); return point.transform; }).ToArray();
        solo.bullet = BuildBullet(gm);
        solo.citizens = new[] { BuildCitizen("Citizen", materials), BuildCitizen("Walker", materials) };

        var competition = gm.competitionManager = Obj("CompetitionManager", null, false).AddComponent<CompetitionManager>();
        competition.timerGo = timer;
        competition.hpSliders = hpSliders;
        competition.enemyAvatars = Assets<Sprite>("Avatar", Standings);
        competition.place = Label("Place", hud);

        var pause = gm.pauseMenu = Ui("PauseMenu", canvas, false);
        Btn("ResumeButton", pause, gm.ResumeButton);
        Btn("PauseMenuButton", pause, gm.MenuButton);
        Btn("PauseRetryButton", pause, gm.RetrueButton);
        // type copies n on each iteration. Without it, every lambda would share the single loop
        // variable and call SetStereringType(4) once the loop had ended.
        for (int n = 1; n <= 3; n++)
        {
            int type = n;
            Btn("Steering" + n, pause, () => gm.SetStereringType(type));
        }
        var win = gm.winMenu = Ui("WinMenu", canvas, false);
        gm.rewardLabel = Label("Reward", win);
        Btn("NextMissionButton", win, gm.NextMissionButton);
        Btn("WinMenuButton", win, gm.MenuButton);
        var lose = gm.loseMenu = Ui("LoseMenu", canvas, false);
        gm.loseRewardLabel = Label("LoseReward", lose);
        Btn("LoseRetryButton", lose, gm.RetrueButton);
        Btn("LoseMenuButton", lose, gm.MenuButton);
        gm.LoardingImage = Ui("LoadingImage", canvas, false);

        Obj("LayerFinder").AddComponent<LayerFinder>().NeedLayer = "UI";
        var prop = Obj("Statue");
        prop.AddComponent<SkinnedMeshRenderer>().sharedMesh = new Mesh { name = "StatueMesh" };
        prop.GetComponent<SkinnedMeshRenderer>().material = materials[0];
        prop.AddComponent<ChangeMeshRenderer>();
        Obj("Score").AddComponent<Score>();
    }

    /// <summary>
    /// Makes a named prefab template whose ObjectDestoyer gets the given lifeTime.
    /// </summary>
    static GameObject Debris(string name, float lifeTime)
    {
        var g = StandIn.Engine.MakeTemplate(new GameObject(name));
        g.AddComponent<ObjectDestoyer>().lifeTime = lifeTime;
        return g;
    }

    /// <summary>
    /// Parts both cars share: a Rigidbody and Collider on the root, a CarBody-tagged child with its
    /// own Collider, and inactive Smoke, Fire and Blast children assigned to car.smoke, car.fire
    /// and car.exp.
    /// </summary>
    static void CarParts(GameObject g, Car car)
    {
        g.AddComponent<Rigidbody>();
        g.AddComponent<Collider>();
        Obj("CarBody", g, true, "CarBody").AddComponent<Collider>();
        car.smoke = Obj("Smoke", g, false);
        car.fire = Obj("Fire", g, false);
        car.exp = Obj("Blast", g, false);
    }

    static GameObject BuildPlayerCar(GameManager gm, Image leftArrow, Image rightArrow, Material[] materials)
    {
        // Tagged Player and stored on gm.playerCar immediately. Its RCC controller gets
        // steerHelper 1 and the two HUD arrows.
        var g = gm.playerCar = Obj("PlayerCar", null, true, "Player");
        var car = g.AddComponent<Car>();
        CarParts(g, car);
        var rcc = g.AddComponent<RCCCarControllerV2>();
        rcc.steerHelper = 1;
        rcc.leftArrowUI = leftArrow;
        rcc.rightArrowUI = rightArrow;
        g.AddComponent<CarController>();
        g.AddComponent<TestCarUserControl>();
        // RandomMesh gets gm.Cars and the MeshFilter of the Body child, which renders with Paint1.
        // isPlayer is set only on this car, not on the rival.
        var look = g.AddComponent<RandomMesh>();
        look.isPlayer = true;
        look.meshs = gm.Cars;
        look.meshFilter = Obj("Body", g).AddComponent<MeshFilter>();
        look.meshFilter.gameObject.AddComponent<MeshRenderer>().sharedMaterial = materials[0];
        var model = g.AddComponent<SetPlayerModel>();
        // Model1 to Model3 each get VehicleWheelsInfo and a DamagePlace child; only Model1 starts
        // active.
        model.models = Enumerable.Range(1, 3).Select(n =>
        {
            var m = Obj("Model" + n, g, n == 1);
            m.AddComponent<VehicleWheelsInfo>();
            Obj("DamagePlace" + n, m).AddComponent<DamageParticlePlace>();
            return m;
        }).ToArray();
        return g;
    }

    static GameObject BuildRivalCar(GameManager gm, Material[] materials)
    {
        // The rival starts inactive and tagged Rival, with hp set to 100 here, whereas the
        // player's Car keeps its default. It also gets a RandomMaterial over all three paints.
        var g = Obj("RivalCar", null, false, "Rival");
        var car = g.AddComponent<Car>();
        car.hp = 100;
        CarParts(g, car);
        g.AddComponent<Rival>();
        g.AddComponent<RCCCarControllerV2>();
        g.AddComponent<RCCAICarController>();
        var look = g.AddComponent<RandomMesh>();
        look.meshs = gm.Cars;
        look.meshFilter = Obj("RivalBody", g).AddComponent<MeshFilter>();
        look.meshFilter.gameObject.AddComponent<MeshRenderer>();
        g.AddComponent<RandomMaterial>().materials = materials;
        // Info is a UI child of the car. Its panel holds an HP bar of 100, a name label and an
        // avatar image.
        car.info = Ui("Info", g);
        var panel = Ui("InfoPanel", car.info);
        Bar("InfoHP", panel, 100);
        Label("InfoName", panel);
        Img("InfoAvatar", panel);
        return g;
    }

    static Mission BuildMission(string name, GameObject group, int n)
    {
        var mission = Obj(name, group, false).AddComponent<Mission>();
        var g = mission.gameObject;
        // Spawn is called before spawnPoint is read, so any children it adds to the ring are
        // included. spawnPoint then takes every child of the ring in order, index 0 first.
        var ring = Obj("SpawnRing", g).AddComponent<CircleSpawn>();
        ring.numberOfObjects = 8;
        ring.radius = 10;
        ring.Spawn();
        ring.gameObject.AddComponent<ObjectLimiter>().limitedScript = ring;
        mission.spawnPoint = Enumerable.Range(0, ring.transform.childCount).Select(ring.transform.GetChild).ToArray();
        // Points run along x at 30, 60, 90 and so on. For Track2, the checkpoints sit at z 200,
        // the progress points at z 250 and the citizen points at z 220.
        mission.checkPoints = Points(g, "CheckPoint", "checkPoint", 3, 100 * n);
        mission.progressPoints = Points(g, "Progress", "progressPoint", 4, 100 * n + 50);
        mission.sitizenSpawnPoints = Points(g, "CitizenPoint", null, 2, 100 * n + 20);
        var finish = Obj("Finish", g, true, "Finish");
        finish.AddComponent<Collider>();
        return mission;
    }

    /// <summary>
    /// Builds points named name1 to nameN under the mission. Citizen points pass a null tag, so
    /// they stay "Untagged" and get no Collider.
    /// </summary>
    static Transform[] Points(GameObject mission, string name, string tag, int count, float z) =>
        Enumerable.Range(1, count).Select(i =>
        {
            var point = Obj(name + i, mission, true, tag);
            point.At(30 * i, 0, z);
            if (tag != null) point.AddComponent<Collider>();
            return point.transform;
        }).ToArray();

    static GameObject BuildBullet(GameManager gm)
    {
        // Bullet template: a Rigidbody and Collider for contacts, plus an inactive BulletBlast
        // child as explosionPrefab with its own lifeTime of 2.
        var g = StandIn.Engine.MakeTemplate(new GameObject("Bullet"));
        g.AddComponent<Rigidbody>();
        g.AddComponent<Collider>();
        var bullet = g.AddComponent<Bullet>();
        bullet.explosionPrefab = Obj("BulletBlast", g, false);
        bullet.explosionPrefab.AddComponent<ObjectDestoyer>().lifeTime = 2;
        return g;
    }

    /// <summary>
    /// Citizen template with a NavMeshAgent. Its SkinnedMeshRenderer sits on a child object, and
    /// RandomMaterial gets isNeedFindSkinnedMesh set.
    /// </summary>
    static GameObject BuildCitizen(string name, Material[] materials)
    {
        var g = StandIn.Engine.MakeTemplate(new GameObject(name));
        g.AddComponent<NavMeshAgent>();
        g.AddComponent<Collider>();
        g.AddComponent<Citizen>();
        Obj(name + "Skin", g).AddComponent<SkinnedMeshRenderer>();
        var look = g.AddComponent<RandomMaterial>();
        look.isNeedFindSkinnedMesh = true;
        look.materials = materials;
        return g;
    }
}
