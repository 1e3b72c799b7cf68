/*
 * Drives the game's bot, spawner and trigger scripts through simulated time and checks what they
 * leave behind. Most tests load the full scene, put the saucer over a cow, civilian or car, switch
 * the beam on, advance time with Play, Program.Play or Engine.Step, and then read singletons such
 * as CowSpawn.Instance, Traffic.Instance and EnemiesManager.Instance. The rest build a few objects
 * with Obj, Box and AddComponent, then call Engine.Load before stepping. A destroyed object tests
 * false. Destroy lands only at the end of a frame, so a step comes between a killing call and that
 * check.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameScene;
using Object = UnityEngine.Object;

public class BotTests : SceneTest
{
    [Fact]
    public void BeamLiftsACowAndCollectsItAtTheSource()
    {
        GameScene scene = LoadScene();
        GameObject cow = CowSpawn.Instance.Cows[0];
        float y = cow.transform.position.y;
        scene.Saucer.transform.position = cow.transform.position + V(0, 6, 0);
        scene.Beam.SetActive(true);
        Play(0.5f);
        Assert.True(cow.transform.position.y > y);
        // Program.Play gets a limit of 5 and a condition that turns true once the cow object is
        // destroyed.
        Program.Play(5, () => !cow);
        Assert.False(cow);
        // The cow's slot in Cows should become null rather than be removed. One kidnap should give
        // energy 50, XP 100, only the first of the three bot sounds, and one helicopter.
        Assert.Null(CowSpawn.Instance.Cows[0]);
        Assert.Equal(50, PlayerController.Instance.energyCurrent);
        Assert.Equal(100, GameManager.Instance.playerInfo.XP);
        Assert.True(SoundManager.Instance.KidnappSound.isPlaying);
        Assert.Equal(new[] { true, false, false }, SoundManager.Instance.BotSounds.Select(s => s.isPlaying));
        Assert.Single(EnemiesManager.Instance.HelicopterBots);
    }

    [Fact]
    public void TakeableCarLeavesTheTrafficList()
    {
        GameScene scene = LoadScene();
        Engine.Step(Frame);
        GameObject car = Traffic.Instance.Cars[0];
        // Setting CanBeKidnapped on the car's Cow component makes the car takeable by the beam.
        car.GetComponent<Cow>().CanBeKidnapped = true;
        car.transform.position = V(100, 0, -100);
        scene.Saucer.transform.position = V(100, 6, -100);
        scene.Beam.SetActive(true);
        Program.Play(5, () => !car);
        Assert.False(car);
        Assert.DoesNotContain(car, Traffic.Instance.Cars);
        Assert.Equal(4, CowSpawn.Instance.Cows.Count(c => c != null));
    }

    [Fact]
    public void BeamOffDropsWhatItLiftsAndACarThatCannotBeTakenHoldsTheBeam()
    {
        GameScene scene = LoadScene();
        PeopleState civilian = Object.FindObjectOfType<PeopleState>();
        scene.Saucer.transform.position = civilian.transform.position + V(0, 6, 0);
        scene.Beam.SetActive(true);
        Play(0.5f);
        // While it is lifted, the civilian's script is off; once the beam goes off, the script is
        // back on and the Rigidbody stays kinematic.
        Assert.False(civilian.enabled);
        scene.Beam.SetActive(false);
        Play(0.5f);
        Assert.True(civilian.enabled);
        Assert.True(civilian.GetComponent<Rigidbody>().isKinematic);

        // This car keeps CanBeKidnapped unset. After three seconds it should hold the beam as
        // GrabbedCar with its Car script off, and it should survive and drive again once the beam
        // goes off.
        GameObject car = Traffic.Instance.Cars[0];
        car.transform.position = V(100, 0, -100);
        scene.Saucer.transform.position = V(100, 6, -100);
        scene.Beam.SetActive(true);
        Play(3);
        Assert.True(PlayerController.Instance.GrabBeamBusy);
        Assert.Same(car, PlayerController.Instance.GrabbedCar);
        Assert.False(car.GetComponent<Car>().enabled);
        scene.Beam.SetActive(false);
        Play(0.5f);
        Assert.True(car);
        Assert.True(car.GetComponent<Car>().enabled);
    }

    [Fact]
    public void CowCrossFadesToARandomIdleEveryThreeSeconds()
    {
        var cow = Obj("Cow", V(0, 0, 0));
        var animation = cow.AddComponent<Animation>();
        var bot = cow.AddComponent<CowBot>();
        Engine.Load();
        Play(2.9f);
        Assert.DoesNotContain(bot.MyAnimations, animation.IsPlaying);
        // The Select is lazy, so the ten three-second Play calls run when Distinct enumerates it,
        // once. Each step must leave exactly one clip of MyAnimations playing, and ten random
        // picks are expected to cover three distinct clips.
        var played = Enumerable.Range(0, 10).Select(i =>
        {
            Play(3);
            return bot.MyAnimations.Single(animation.IsPlaying);
        });
        Assert.Equal(3, played.Distinct().Count());
    }

    [Fact]
    public void CowSpawnFillsFreePointsAtWakeAddsOneEvery30SecondsAndKillCowFreesTheSlot()
    {
        var spawn = Obj("Spawner", V(0, 0, 0)).AddComponent<CowSpawn>();
        spawn.CowPrefab = new[] { Prefab("Cow") };
        // Twelve points for ten cows leave two points free; slot i of Cows matches point i, as the
        // loop below checks.
        spawn.SpawnPoints = Enumerable.Range(0, 12).Select(i => Obj("Point", V(i * 10, 0, 0)).transform).ToArray();
        spawn.parrent = Obj("Cows", V(0, 0, 0)).transform;
        Engine.Load();
        Assert.Equal(10, spawn.Cows.Count(c => c != null));
        for (int i = 0; i < spawn.Cows.Length; i++)
            if (spawn.Cows[i] != null)
            {
                Assert.Equal(spawn.SpawnPoints[i].position, spawn.Cows[i].transform.position);
                Assert.Same(spawn.parrent, spawn.Cows[i].transform.parent);
            }
        // 29.9 s falls just short of the 30-second spawn, and 0.2 s more crosses it, which gives
        // an eleventh cow; KillCow then clears that cow's slot.
        Play(29.9f);
        Assert.Equal(10, spawn.Cows.Count(c => c != null));
        Play(0.2f);
        Assert.Equal(11, spawn.Cows.Count(c => c != null));
        GameObject dead = spawn.Cows.First(c => c != null);
        spawn.KillCow(dead);
        Assert.DoesNotContain(dead, spawn.Cows);
        Assert.Equal(10, spawn.Cows.Count(c => c != null));
    }

    [Fact]
    public void TrafficStartsTwentyCivilCarsAndAddsOneEveryThreeSecondsUpToMaxCars()
    {
        LoadScene();
        Traffic traffic = Traffic.Instance;
        Assert.Equal(20, traffic.Cars.Count);
        Assert.All(traffic.Cars, car =>
        {
            Assert.Equal(Car.BotType.Civil, car.GetComponent<Car>().botType);
            Assert.Equal("Car", car.tag);
            Assert.Null(car.GetComponent<CriminalStats>());
            Assert.Single(car.GetComponentsInChildren<Transform>());
        });
        Play(3.1f);
        Assert.Equal(21, traffic.Cars.Count);
        // Capping MaxCars at the current 21 stops growth; RemoveNPC frees one place, and the next
        // 3-second tick fills it again.
        traffic.MaxCars = 21;
        Play(3.1f);
        Assert.Equal(21, traffic.Cars.Count);
        traffic.RemoveNPC(traffic.Cars[0]);
        Assert.Equal(20, traffic.Cars.Count);
        Play(3.1f);
        Assert.Equal(21, traffic.Cars.Count);
    }

    [Fact]
    public void CarDrivesToItsWaypointStopsInABrakeZoneAndDrivesOnWhenItLeaves()
    {
        LoadScene();
        var waypoint = Obj("Waypoint", V(150, 0, 100)).transform;
        var car = Obj("Car", V(100, 0, 100));
        Box(car, V(2, 1, 2));
        var driver = car.AddComponent<Car>();
        driver.current_wp = waypoint;
        var zone = Obj("BrakeZone", V(120, 0, 100));
        Box(zone, V(4, 4, 4), true);
        zone.AddComponent<breakzone>();
        Play(3);
        Assert.True(driver.inBrakeZone);
        float x = car.transform.position.x;
        // Driving from x 100 towards the waypoint at 150, the car should have stopped between 115
        // and 118, short of the zone's centre at 120, and then not move at all.
        Assert.InRange(x, 115, 118);
        Play(1);
        Assert.Equal(x, car.transform.position.x);
        zone.transform.position = V(0, 0, 500);
        Play(4);
        Assert.False(driver.inBrakeZone);
        // The hand-made waypoint has no WP component, so this passes only once the car has moved
        // on to a waypoint whose WP is in Traffic.wp.
        Assert.Contains(driver.current_wp.GetComponent<WP>(), Traffic.Instance.wp);
    }

    [Fact]
    public void CarsAndHelicoptersDieBelowZeroHealthAndLeaveTheirLists()
    {
        LoadScene();
        GameObject car = Traffic.Instance.Cars[0];
        // 100 damage is survivable; 101 in total is not.
        car.GetComponent<BotCar>().Damage(100);
        Engine.Step(Frame);
        Assert.True(car);
        car.GetComponent<BotCar>().Damage(1);
        Engine.Step(Frame);
        Assert.False(car);
        Assert.DoesNotContain(car, Traffic.Instance.Cars);

        EnemiesManager enemies = EnemiesManager.Instance;
        // Twenty kidnap events should fill the helicopter list up to MaxHelicopters; 101 damage
        // then removes one helicopter.
        for (int i = 0; i < 20; i++)
            enemies.SomethingKidnapped();
        Assert.Equal(enemies.MaxHelicopters, enemies.HelicopterBots.Count);
        GameObject heli = enemies.HelicopterBots[0];
        heli.GetComponent<BotHeli>().Damage(101);
        Engine.Step(Frame);
        Assert.False(heli);
        Assert.Equal(enemies.MaxHelicopters - 1, enemies.HelicopterBots.Count);
    }

    [Fact]
    public void EventsSpawnHelicoptersWithTheirChancesAboveWaypointsInTheDistanceBandUpToTheCap()
    {
        GameScene scene = LoadScene();
        scene.Saucer.transform.position = V(-50, 10, 0);
        EnemiesManager enemies = EnemiesManager.Instance;
        // Raising MaxHelicopters to 1000 takes the cap out of play, so only the chances count; the
        // ranges centre on 40 and 100 out of 200 events.
        enemies.MaxHelicopters = 1000;
        for (int i = 0; i < 200; i++)
            enemies.CarDestroyed();
        int afterCars = enemies.HelicopterBots.Count;
        Assert.InRange(afterCars, 25, 55);
        for (int i = 0; i < 200; i++)
            enemies.BuildingCrashed();
        Assert.InRange(enemies.HelicopterBots.Count - afterCars, 80, 120);
        Assert.All(enemies.HelicopterBots, heli =>
        {
            Vector3 p = heli.transform.position;
            Assert.InRange(p.y, 10, 29);
            // The ground point is measured to the saucer at height 10, so this gives sqrt(h² +
            // 100) for a horizontal distance h; a helicopter 150 units out reads about 150.3.
            Assert.InRange((V(p.x, 0, p.z) - scene.Saucer.transform.position).magnitude, 150, 300);
        });
        enemies.MaxHelicopters = enemies.HelicopterBots.Count;
        for (int i = 0; i < 20; i++)
            enemies.SomethingKidnapped();
        Assert.Equal(enemies.MaxHelicopters, enemies.HelicopterBots.Count);
    }

    [Fact]
    public void ParkingPlacesACarAtEverySecondMarkerHidesTheMarkersAndTopsUpToMaxCars()
    {
        GameScene scene = LoadScene();
        var parking = scene.Manager.GetComponent<CarWaypointsDrawLines>();
        GameObject[] markers = GameObject.FindGameObjectsWithTag("CarWaypoint");
        Assert.All(markers, m => Assert.False(m.GetComponent<MeshRenderer>().enabled));
        // Parked cars are the Car components outside Traffic.Cars. They come in the order that
        // Engine.components holds them, and so do the markers, so the indices below rely on both
        // orders matching.
        Car[] Parked() => Object.FindObjectsOfType<Car>().Where(c => !Traffic.Instance.Cars.Contains(c.gameObject)).ToArray();
        Assert.Equal(3, parking.CurrentCars);
        Assert.Equal(markers[0].transform.position, Parked()[0].transform.position);
        Assert.Equal(markers[2].transform.position, Parked()[1].transform.position);
        Play(1.1f);
        Assert.Equal(4, parking.CurrentCars);
        Play(2);
        Assert.Equal(4, parking.CurrentCars);
        Assert.Equal(4, Parked().Length);
    }

    [Fact]
    public void ParkingAddsHelicoptersAndTanksOnEveryEleventhTickAndMoreHelicoptersForAStrongPlayer()
    {
        GameScene scene = Build();
        // Build is followed by setup and only then by Engine.Load. A healthMax of 600 is expected
        // to raise MaxHelis to 25.
        scene.Manager.GetComponent<PlayerController>().healthMax = 600;
        var parking = scene.Manager.GetComponent<CarWaypointsDrawLines>();
        parking.HeliHave = parking.TankHave = true;
        parking.Tanks = new[] { Prefab("Tank") };
        parking.Timer = 0.1f;
        Engine.Load();
        // Frames of 0.06 s tick on every second frame, so the eleventh tick comes on frame 21.
        for (int frame = 1; frame <= 20; frame++)
            Engine.Step(0.06f);
        Assert.Equal(25, parking.MaxHelis);
        Assert.Equal(0, parking.CurrentHelis + parking.CurrentTanks);
        Engine.Step(0.06f);
        Assert.Equal(2, parking.CurrentHelis);
        Assert.Equal(2, parking.CurrentTanks);
        Assert.Equal(2, Object.FindObjectsOfType<BotHeli>().Length);
    }

    [Fact]
    public void AnAnimalOrAHouseEnteringBecomesTheTargetAndLeavingClearsIt()
    {
        GameObject saucer = Player(V(0, 0, 0));
        // The saucer's 10-unit box is built with the extra true flag. The rock, made with no tag
        // argument, overlaps that box from the start, so a target that is still null after the
        // first step shows the rock is ignored.
        Box(saucer, V(10, 10, 10), true);
        var trigger = saucer.AddComponent<EnemyTrig>();
        Box(Obj("Rock", V(0, 0, 0)), V(1, 1, 1));
        var animal = Obj("Animal", V(0, 0, 100), null, "Animal");
        Box(animal, V(1, 1, 1));
        var arrow = Obj("Arrow", V(0, 2, 0), animal.transform);
        arrow.SetActive(false);
        animal.AddComponent<BotController>().StrelkaB = arrow;
        var house = Obj("House", V(0, 0, -100), null, "Hous");
        Box(house, V(1, 1, 1));
        Engine.Load();
        Engine.Step(Frame);
        PlayerController plc = PlayerController.Instance;
        Assert.Null(plc.TargetEnem);

        animal.transform.position = V(0, 0, 0);
        Engine.Step(Frame);
        Assert.Same(animal, plc.TargetEnem);
        Assert.True(arrow.activeSelf && trigger.enter);
        animal.transform.position = V(0, 0, 100);
        Engine.Step(Frame);
        Assert.Null(plc.TargetEnem);
        Assert.False(arrow.activeSelf || trigger.enter);
        house.transform.position = V(0, 0, 0);
        Engine.Step(Frame);
        Assert.Same(house, plc.TargetEnem);
    }
}
