/*
 * Scenario tests for the world's objects: buildings, fireballs, the house explosion, timers,
 * collider switching, the optimizer, the ground circle, the map camera and the link button. Most
 * tests either load the full example scene through LoadScene or build a few objects by hand and
 * call Engine.Load. Each then advances time with Engine.Step for single frames or Play for whole
 * seconds, and checks positions, health, XP and whether objects still exist. Asserting on an
 * object as a bool uses the engine's rule that a destroyed object converts to false.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static GameScene;
using Object = UnityEngine.Object;

public class WorldTests : SceneTest
{
    [Fact]
    public void BuildingTiltsSinksAndEarnsXpAndFallsOnlyBelowZero()
    {
        GameScene scene = LoadScene();
        Building building = scene.Buildings[0];
        // The first 60 damage sinks the building to y = -15, tilts it and gives 30 XP, without
        // waiting for a frame.
        building.Damage(60);
        Assert.Equal(-15, building.transform.position.y, 3);
        Assert.NotEqual(new Vector3(), building.transform.eulerAngles);
        Assert.Equal(30, GameManager.Instance.playerInfo.XP);

        // A second hit of 60 still leaves the building standing. The step lets any deferred
        // destruction run before the check.
        building.Damage(60);
        Engine.Step(Frame);
        Assert.True(building);

        // One more point of damage destroys it. That leaves one DeleteByTimer object and one
        // helicopter bot, and brings XP from 30 to 90.5.
        building.Damage(1);
        Engine.Step(Frame);
        Assert.False(building);
        Assert.Single(Object.FindObjectsOfType<DeleteByTimer>());
        Assert.Single(EnemiesManager.Instance.HelicopterBots);
        Assert.Equal(90.5f, GameManager.Instance.playerInfo.XP);
    }

    [Fact]
    public void FireballFliesAlongItsForwardAxisAndEndsAfterItsTimer()
    {
        GameScene scene = LoadScene();
        // The fireball is rotated to face +x, so any movement along its forward axis shows up on x
        // alone.
        GameObject ball = Object.Instantiate(scene.FireballPrefab, V(100, 50, 0), Quaternion.LookRotation(V(1, 0, 0)));
        Play(1);
        // Moving from x = 100 to 120 in one second puts the speed at about 20 units a second, with
        // z staying at 0.
        Assert.Equal(120, ball.transform.position.x, 0);
        Assert.Equal(0, ball.transform.position.z, 3);
        // Over 4.1 seconds in total the fireball's own timer has removed it.
        Play(3.1f);
        Assert.False(ball);
    }

    [Fact]
    public void FireballDamagesCarsHelicoptersAndBuildingsAndPassesThroughTheRest()
    {
        GameScene scene = LoadScene();
        GameObject car = Traffic.Instance.Cars[0];
        GameObject heli = Object.Instantiate(EnemiesManager.Instance.HelicopterBotPrefabs[0], V(0, 60, 0), Quaternion.identity);
        GameObject[] targets = { car, heli, scene.Buildings[0].gameObject, CowSpawn.Instance.Cows[0] };
        // Each fireball is placed on its target's position, so one frame is enough for every hit
        // to register.
        GameObject[] balls = Array.ConvertAll(targets, t => Object.Instantiate(scene.FireballPrefab, t.transform.position, Quaternion.identity));
        Engine.Step(Frame);
        Assert.Equal(0, car.GetComponent<BotCar>().Health);
        Assert.Equal(0, heli.GetComponent<BotHeli>().Health);
        // The building loses health but survives at 20, while the car and the helicopter drop to
        // 0.
        Assert.Equal(20, scene.Buildings[0].Health);
        Assert.Single(Object.FindObjectsOfType<FireBallExplosion>());
        // The first three fireballs are gone after hitting. The one on the cow is still there, and
        // only one explosion effect exists.
        Assert.Equal(new[] { false, false, false, true }, Array.ConvertAll(balls, b => (bool)b));
    }

    [Fact]
    public void HouseShowsItsBarToTheCatCountsBulletsNoFasterThanItsTimerThenSinksAndGivesXp()
    {
        LoadScene();
        var explosion = Object.FindObjectOfType<Explosion>();
        // Visitors wait at y = 500, away from the house, and carry a 1-unit box so they can touch
        // its collider.
        GameObject Visitor(string tag)
        {
            var visitor = Obj(tag, V(0, 500, 0), null, tag);
            Box(visitor, V(1, 1, 1), true);
            return visitor;
        }
        // Moving the visitor onto or off the house and then stepping a frame lets the enter or
        // exit be processed before the next check.
        void Visit(GameObject visitor, bool inside)
        {
            visitor.transform.position = inside ? explosion.transform.position : V(0, 500, 0);
            Engine.Step(Frame);
        }
        GameObject cat = Visitor("playercat"), bullet = Visitor("Bullet");
        Assert.False(explosion.Red.activeSelf);
        Visit(cat, true);
        Assert.True(explosion.Red.activeSelf && explosion.White.activeSelf);
        Visit(cat, false);
        Assert.False(explosion.Red.activeSelf || explosion.White.activeSelf);

        // Two bullet visits in back-to-back frames add only 1 to count, because the house's timer
        // blocks the second one.
        for (int hit = 0; hit < 2; hit++)
        {
            Visit(bullet, true);
            Visit(bullet, false);
        }
        Assert.Equal(1, explosion.count);
        // With 2 seconds between visits, each of these four hits counts, taking count from 1 to 5.
        for (int hit = 0; hit < 4; hit++)
        {
            Play(2);
            Visit(bullet, true);
            Visit(bullet, false);
        }
        Assert.Equal(5, explosion.count);
        // Count has reached 5, so the house now sinks: its local y drops within a second while the
        // explosion object still exists.
        float y = explosion.House.transform.localPosition.y;
        Play(1);
        Assert.True(explosion.House.transform.localPosition.y < y);
        Assert.True(explosion);
        // Five more seconds remove the explosion. It leaves 50 XP and one destroyed house on the
        // player.
        Play(5);
        Assert.False(explosion);
        Assert.Equal(50, GameManager.Instance.playerInfo.XP);
        Assert.Equal(1, PlayerController.Instance.counterHouses);
    }

    [Fact]
    public void FireBallExplosionIsGoneAfterOneSecond()
    {
        var fx = Obj("FX", V(0, 0, 0)).AddComponent<FireBallExplosion>();
        Engine.Load();
        // At 0.95 seconds the effect still exists; by 1.05 seconds it has removed itself.
        Play(0.95f);
        Assert.True(fx);
        Play(0.1f);
        Assert.False(fx);
    }

    [Fact]
    public void DeleteByTimerDestroysOrHidesAndTimesAfreshWhenShownAgain()
    {
        var gone = Obj("Gone", V(0, 0, 0)).AddComponent<DeleteByTimer>();
        var pooled = Obj("Pooled", V(0, 0, 0)).AddComponent<DeleteByTimer>();
        // IsHide switches the second timer from destroying its object to deactivating it.
        pooled.IsHide = true;
        Engine.Load();
        Play(0.9f);
        Assert.True(gone && pooled.gameObject.activeSelf);
        Play(0.2f);
        Assert.False(gone);
        Assert.True(pooled);
        Assert.False(pooled.gameObject.activeSelf);
        // After being shown again, the pooled object stays visible at 0.5 seconds and hides by
        // 1.1. This shows its timer restarted rather than carrying on from before.
        pooled.gameObject.SetActive(true);
        Play(0.5f);
        Assert.True(pooled.gameObject.activeSelf);
        Play(0.6f);
        Assert.False(pooled.gameObject.activeSelf);
    }

    [Fact]
    public void DisableColliaderSwitchesOffTheCollidersOfTheObjectAndItsChildren()
    {
        var root = Obj("Root", V(0, 0, 0));
        Box(root, V(1, 1, 1));
        Box(Obj("Child", V(0, 1, 0), root.transform), V(1, 1, 1), true);
        root.AddComponent<DisableColliader>();
        Engine.Load();
        Engine.Step(Frame);
        Collider[] colliders = root.GetComponentsInChildren<Collider>();
        Assert.Equal(2, colliders.Length);
        // Both the root's collider and its child's collider end up disabled after one frame.
        Assert.All(colliders, c => Assert.False(c.enabled));
    }

    [Fact]
    public void OptimizerHidesFarTaggedObjectsAndShowsNearOnesStepsAFrame()
    {
        var saucer = Obj("Saucer", V(0, 0, 0));
        var optimizer = saucer.AddComponent<Optimizer>();
        optimizer.on = true;
        // A squared distance of 100 means a radius of 10. The tree at distance 5 (25 squared) is
        // near, and the trees at distance 50 (2500 squared) are far.
        optimizer.sqrDist = 100;
        optimizer.steps = 1;
        optimizer.gtag = "Tree";
        GameObject[] trees = Array.ConvertAll(new[] { V(0, 0, 5), V(50, 0, 0), V(0, 0, 50) }, p => Obj("Tree", p, null, "Tree"));
        bool[] Shown() => Array.ConvertAll(trees, t => t.activeSelf);
        Engine.Load();
        Engine.Step(Frame);
        Assert.Equal(new[] { true, false, true }, Shown());
        Engine.Step(Frame);
        // The far tree at the third index is still shown after the first frame and hidden one
        // frame later, so the checks are spread over frames.
        Assert.Equal(new[] { true, false, false }, Shown());
        saucer.transform.position = V(50, 0, 0);
        for (int i = 0; i < 3; i++)
            Engine.Step(Frame);
        // With the saucer at (50, 0, 0), three frames show the tree at distance 0 and hide the
        // other two, which are about 50 and 71 away.
        Assert.Equal(new[] { false, true, false }, Shown());
    }

    [Fact]
    public void CircleLiesOnTheGroundUnderTheSaucerOr50BelowIt()
    {
        // The ground box is 1 high and centred at -0.5, so its top surface is at y = 0.
        Box(Obj("Ground", V(0, -0.5f, 0)), V(100, 1, 100));
        var saucer = Obj("Saucer", V(3, 10, 4));
        var circle = Obj("Circle", V(0, 0, 0)).AddComponent<CircleOnTheGround>();
        circle.UFO = saucer.transform;
        Engine.Load();
        Engine.Step(Frame);
        Assert.Equal(V(3, 0, 4), circle.transform.position);
        saucer.transform.position = V(3, 100, 4);
        Engine.Step(Frame);
        // At height 100 the circle is placed 50 below the saucer, at y = 50, instead of on the
        // ground.
        Assert.Equal(V(3, 50, 4), circle.transform.position);
    }

    [Fact]
    public void MapSliderSetsTheSizeAndTheCameraMovesToThePlayerWithinTheGroundThenSwitchesOff()
    {
        GameScene scene = LoadScene();
        Assert.Equal(150, scene.MapCamera.orthographicSize);
        // The map camera switches itself off within 0.2 seconds of loading.
        Play(0.2f);
        Assert.False(scene.MapCamera.enabled);
        scene.Saucer.transform.position = V(290, 10, -290);
        // Changing the slider resizes the camera to 40 at once and turns it back on.
        scene.MapSlider.value = 40;
        Assert.Equal(40, scene.MapCamera.orthographicSize);
        Assert.True(scene.MapCamera.enabled);
        Play(3);
        // The ground is 600 wide about the origin: the centre keeps 40 from its edges.
        Assert.InRange(Vector3.Distance(V(260, 100, -260), scene.MapCamera.transform.position), 0, 0.2f);
        Assert.False(scene.MapCamera.enabled);
    }

    [Fact]
    public void MapCameraSavedAtItsLargestSizeFindsThePlayerOnLoad()
    {
        GameScene scene = GameScene.Build();
        // The slider is saved at its maximum, so Start's setting it changes nothing.
        Engine.Set(scene.MapSlider, "current", 150f);
        scene.Saucer.transform.position = V(100, 10, -50);
        Engine.Load();
        // The bounds allow the centre up to 300 - 150 = 150 from the origin, so (100, -50) needs
        // no clamping. The camera settles at height 100 straight above the saucer.
        Play(3);
        Assert.Equal(150, scene.MapCamera.orthographicSize);
        Assert.InRange(Vector3.Distance(V(100, 100, -50), scene.MapCamera.transform.position), 0, 0.2f);
    }

    [Fact]
    public void ButtonOpensTheChannelAddress()
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        // Output is captured because the button reports the opened address by writing an OpenURL
        // line to the console. The original writer is put back before the assertion.
        Console.SetOut(output);
        Obj("Button", V(0, 0, 0)).AddComponent<ButtonUrl>().OpenUrl();
        Console.SetOut(console);
        Assert.Contains("OpenURL https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID?sub_confirmation=1", output.ToString());
    }
}
