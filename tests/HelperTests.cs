/*
 * Drives race scenes through the Play helpers to check small features beside the main race flow:
 * coins and debris, car looks, model switching, spawn rings, renderer conversion, layer lookup,
 * the object limiter and score. Each test gets a fresh game over its own save folder from the Play
 * base and enters a race with StartRace. It then acts through command lines passed to Do, or calls
 * components fetched with Get. Finally it asserts on counts of active objects, transforms and
 * fields.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

public class HelperTests : Play
{
    [Fact]
    public void H1_CoinsSpinAndDebrisVanishAfterItsLifetime()
    {
        StartRace("Solo", 1);
        // The pedestrian is whichever kind is active: Citizen(Clone) if any, else Walker(Clone).
        // After it touches the player car, 15 Cube1 and Cube2 pieces in total are expected.
        Do("enter " + (Count("Citizen(Clone)") > 0 ? "Citizen(Clone)" : "Walker(Clone)") + " PlayerCar");
        Assert.Equal(15, Count("Cube1(Clone)") + Count("Cube2(Clone)"));
        var turn = Get<Transform>("Coin(Clone)").localEulerAngles.y;
        Do("wait 1");
        // One second of spin should turn the coin about 90 degrees, with 85 to 95 allowed for
        // frame steps. The plain difference assumes the angle did not wrap past 360 during that
        // second.
        Assert.InRange(Get<Transform>("Coin(Clone)").localEulerAngles.y - turn, 85, 95);
        Do("wait 2.1");
        // 3.1 s after the hit, the debris and its death sound are gone while the single coin
        // remains. After 7 s more, 10.1 s in all, the coin has gone too.
        Assert.Equal(0, Count("Cube1(Clone)") + Count("Cube2(Clone)") + Count("DeathSound(Clone)"));
        Assert.Equal(1, Count("Coin(Clone)"));
        Do("wait 7");
        Assert.Equal(0, Count("Coin(Clone)"));
    }

    [Fact]
    public void H2_ThePlayerShowsItsCarOthersARandomLook()
    {
        // Saved before the race so the player car loads car index 2; its Body mesh must then be
        // the very same object as Cars[2].
        PlayerData.currentCar = 2;
        PlayerData.instance.SaveData();
        StartRace("Competition", 1);
        var game = GameManager.instance;
        Assert.Same(game.Cars[2], Get<MeshFilter>("Body").sharedMesh);
        var materials = game.rivalCar.GetComponent<RandomMaterial>().materials;
        // Rival bodies 1 to 3 each take a mesh from the same Cars list and a material from the
        // rival prefab's RandomMaterial set, so the random look stays within those pools.
        for (int k = 1; k <= 3; k++)
        {
            Assert.Contains(Engine.Find("RivalBody", k).GetComponent<MeshFilter>().sharedMesh, game.Cars);
            Assert.Contains(Engine.Find("RivalBody", k).GetComponent<MeshRenderer>().sharedMaterial, materials);
        }

        PlayerData.instance.currentMode = GameModes.SOLO;
        // Reloads the game scene directly in solo mode. The 16 active objects whose names end in
        // Skin must each carry a material from the rival car's RandomMaterial list.
        UnityEngine.SceneManagement.SceneManager.LoadScene("game");
        Do("wait 0.1");
        materials = GameManager.instance.rivalCar.GetComponent<RandomMaterial>().materials;
        var skins = Engine.All().Where(g => g.activeInHierarchy && g.name.EndsWith("Skin")).Select(g => g.GetComponent<SkinnedMeshRenderer>()).ToList();
        Assert.Equal(16, skins.Count);
        Assert.All(skins, s => Assert.Contains(s.sharedMaterial, materials));
    }

    [Fact]
    public void H3_PlayerModelsSwitchAndWrapAround()
    {
        StartRace("Solo", 1);
        var model = Get<SetPlayerModel>("PlayerCar");
        // Starting on the first of three models, next shows only the second model. It also moves
        // the damage particle place and the wheel info over to that model.
        Do("context PlayerCar SetNextModel");
        Assert.Equal(new[] { false, true, false }, model.models.Select(m => m.activeSelf));
        Assert.Equal("DamagePlace2", model.damageParticlePlace.name);
        Assert.Same(model.models[1].GetComponent<VehicleWheelsInfo>(), model.wheelsInfo);
        // Two steps back from index 1 pass 0 and wrap to Model3; one step forward from there wraps
        // back to Model1.
        Do("context PlayerCar SetPrevModel", "context PlayerCar SetPrevModel");
        Assert.True(Shown("Model3") && !Shown("Model1"));
        Do("context PlayerCar SetNextModel");
        Assert.True(Shown("Model1") && !Shown("Model3"));
    }

    [Fact]
    public void H4_SpawnReplacesTheRingOfPoints()
    {
        StartRace("Solo", 1);
        var ring = Get<CircleSpawn>("SpawnRing");
        // With 4 points around a ring centred at x 100, the children become exactly point0 to
        // point3. Point1 lands at x 100, z 10: a quarter turn on, at radius 10.
        ring.numberOfObjects = 4;
        ring.transform.position = new Vector3(100, 0, 0);
        Do("context SpawnRing Spawn");
        Assert.Equal(new[] { "point0", "point1", "point2", "point3" }, Enumerable.Range(0, ring.transform.childCount).Select(i => ring.transform.GetChild(i).name));
        Assert.Equal(100, ring.transform.GetChild(1).position.x, 3);
        Assert.Equal(10, ring.transform.GetChild(1).position.z, 3);
    }

    [Fact]
    public void H5_SkinnedMeshRendererBecomesAMeshRenderer()
    {
        StartRace("Solo", 1);
        var statue = Engine.Find("Statue");
        var skin = statue.GetComponent<SkinnedMeshRenderer>();
        // The old skinned renderer is kept to compare objects afterwards. Its mesh and material
        // must reappear as the very same objects on the MeshFilter and MeshRenderer, and the
        // skinned renderer must be gone.
        Do("context Statue ChangeToMeshRenderer");
        Assert.Null(statue.GetComponent<SkinnedMeshRenderer>());
        Assert.Same(skin.sharedMesh, statue.GetComponent<MeshFilter>().sharedMesh);
        Assert.Same(skin.sharedMaterial, statue.GetComponent<MeshRenderer>().sharedMaterial);
    }

    [Fact]
    public void H6_LayerFinderLogsThePathsOnALayerOrAnError()
    {
        StartRace("Solo", 1);
        // The default lookup logs a path under Countdown/HUD/Canvas/. With NeedLayer set to Water,
        // the not-found line is logged instead; both are read from the captured console text.
        Do("context LayerFinder Find");
        Assert.Contains("Countdown/HUD/Canvas/", log.ToString());
        Get<LayerFinder>("LayerFinder").NeedLayer = "Water";
        Do("context LayerFinder Find");
        Assert.Contains("Key \"Water\" Not Found", log.ToString());
    }

    [Fact]
    public void H7_ObjectLimiterForwardsToTheSpawner()
    {
        StartRace("Solo", 1);
        ILimitedObject limiter = Get<ObjectLimiter>("SpawnRing");
        var ring = Get<CircleSpawn>("SpawnRing");
        // Spawn(3) gives 3 children and 3 recorded objects. Set() followed by Spawn() gives 20
        // children, ClearSpawn empties the ring, and ClearSet takes numberOfObjects from 5 back to
        // 0.
        limiter.Spawn(3);
        Assert.Equal(3, ring.transform.childCount);
        Assert.Equal(3, limiter.listObj.Count);
        limiter.Set();
        limiter.Spawn();
        Assert.Equal(20, ring.transform.childCount);
        limiter.ClearSpawn();
        Assert.Equal(0, ring.transform.childCount);
        limiter.Set(5);
        Assert.Equal(5, ring.numberOfObjects);
        limiter.ClearSet();
        Assert.Equal(0, ring.numberOfObjects);
    }

    [Fact]
    public void H8_AddScoreAddsToTheScore()
    {
        StartRace("Solo", 1);
        // Calls add up: 5 then 2 leave 7 in a fresh race.
        Score.instance.AddScore(5);
        Score.instance.AddScore(2);
        Assert.Equal(7, Score.instance.score);
    }
}
