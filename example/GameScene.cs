/*
 * Builds every object of the game's one scene in code and returns a GameScene holding the handles
 * that Program drives. Build combines the small builders Obj, Prefab, Box, Liftable and Civilian:
 * each object is created, parented and tagged, then given components whose fields are filled
 * directly or, for private ones, through Engine.Set. Build must run between Engine.Reset and
 * Engine.Load, because Load wakes the components created here, in creation order. Prefabs stay
 * inactive, so Load skips them and only their Instantiate copies ever run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The one scene, built in code as the editor would have saved it: each object a blank placeholder
/// with just the components and Inspector values that the scripts need. Engine.Load wakes it.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Program moves Saucer, switches Beam on and off and copies FireballPrefab; Manager is where
    /// it looks up CarWaypointsDrawLines.
    /// </summary>
    public GameObject Manager, Saucer, Beam, FireballPrefab;
    public Building[] Buildings;
    public Slider MapSlider;
    public Camera MapCamera;

    public static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>
    /// A new object at the position, local to the parent when one is given.
    /// </summary>
    public static GameObject Obj(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        // Position is set after parenting and as a local offset, so Beam's (0, -5, 0) under the
        // Saucer at (0, 10, 0) lands at world height 5.
        g.transform.parent = parent;
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>
    /// A prefab asset: an inactive object that Instantiate copies.
    /// </summary>
    public static GameObject Prefab(string name, string tag = "Untagged")
    {
        var g = Obj(name, V(0, 0, 0), null, tag);
        // While inactive, the prefab is skipped by Engine.Load and left out of triggers and
        // raycasts; Instantiate makes each copy active.
        g.SetActive(false);
        return g;
    }

    public static BoxCollider Box(GameObject g, Vector3 size, bool isTrigger = false)
    {
        var box = g.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    /// <summary>
    /// Cows, cars and civilians can all be lifted by the beam.
    /// </summary>
    public static Cow Liftable(GameObject g, GameManager.BotType type, bool canBeKidnapped, int reward)
    {
        g.AddComponent<Rigidbody>().isKinematic = true;
        var cow = g.AddComponent<Cow>();
        // The private field type is written by reflection through its name, so renaming that field
        // makes Build throw here.
        Engine.Set(cow, "type", type);
        cow.CanBeKidnapped = canBeKidnapped;
        cow.Reward = reward;
        return cow;
    }

    /// <summary>
    /// A civilian that walks from the waypoint near it; the beam can take it.
    /// </summary>
    public static PeopleState Civilian(Vector3 position)
    {
        var person = Obj("Civilian", position);
        person.AddComponent<CharacterController>();
        person.AddComponent<NavMeshAgent>().speed = 2;
        person.AddComponent<Animator>();
        Liftable(person, GameManager.BotType.People, true, 50);
        // The attack trigger sits one unit up and one unit ahead of the civilian and starts
        // inactive; the civilian reaches it only through the private trigerAttack field.
        var attack = Obj("AttackTrigger", V(0, 1, 1), person.transform);
        attack.SetActive(false);
        var civilian = person.AddComponent<PeopleState>();
        civilian.startState = PeopleState.CivilianState.WalkAround;
        civilian.physicMaterial = new PhysicMaterial();
        Engine.Set(civilian, "trigerAttack", attack);
        return civilian;
    }

    public static GameScene Build()
    {
        var scene = new GameScene();

        var ground = Obj("Ground", V(0, -0.5f, 0));
        ground.transform.localScale = V(60, 1, 60);
        // With the 60 × 1 × 60 scale, the 10-wide box becomes 600 × 1 × 600 in the world, centred
        // at y -0.5, so its top is at y 0.
        Box(ground, V(10, 1, 10));

        // Prefabs.
        var cowPrefab = Prefab("Cow", "Animal");
        Liftable(cowPrefab, GameManager.BotType.Cow, true, 100);
        cowPrefab.AddComponent<Animation>();
        cowPrefab.AddComponent<CowBot>();
        Box(cowPrefab, V(1, 1, 2));

        var carPrefab = Prefab("Car", "Car");
        Liftable(carPrefab, GameManager.BotType.Car, false, 200);
        carPrefab.AddComponent<NavMeshAgent>();
        carPrefab.AddComponent<Car>();
        carPrefab.AddComponent<BotCar>();
        // Tube is a child of the prefab, so each Instantiate copy gets its own Tube and MyTube is
        // redirected to it.
        carPrefab.AddComponent<CriminalStats>().MyTube = Obj("Tube", V(0, 1, 0), carPrefab.transform);
        Box(carPrefab, V(2, 1.5f, 4));

        var heliPrefab = Prefab("Helicopter", "Heli");
        heliPrefab.AddComponent<BotHeli>();
        Box(heliPrefab, V(4, 2, 4));

        var explodeFX = Prefab("ExplodeFX");
        explodeFX.AddComponent<DeleteByTimer>().Timer = 2;
        var fireballFX = Prefab("FireBallFX");
        fireballFX.AddComponent<FireBallExplosion>();
        scene.FireballPrefab = Prefab("FireBall", "Bullet");
        // fireballFX is not inside the fireball, so every copy keeps pointing at this same prefab
        // rather than at a copy of it.
        scene.FireballPrefab.AddComponent<FireBallNew>().ExplosionFX = fireballFX;
        Box(scene.FireballPrefab, V(1, 1, 1), true);

        // The saucer, its beam and the marker under it.
        scene.Saucer = Obj("Saucer", V(0, 10, 0));
        var beamSource = Obj("BeamSource", V(0, -1, 0), scene.Saucer.transform);
        // The 4 × 10 × 4 trigger, centred five units below the saucer, reaches from the saucer
        // down ten units; it stays off until something activates it.
        scene.Beam = Obj("Beam", V(0, -5, 0), scene.Saucer.transform, "UfoBeam");
        Box(scene.Beam, V(4, 10, 4), true);
        scene.Beam.SetActive(false);
        var optimizer = scene.Saucer.AddComponent<Optimizer>();
        optimizer.on = true;
        // This is a squared distance: 200 * 200 = 40000. Of the trees built below, two stand 100
        // units from the origin and two stand 300 away.
        optimizer.sqrDist = 200 * 200;
        optimizer.steps = 2;
        optimizer.gtag = "Tree";
        Obj("Circle", V(0, 0, 0)).AddComponent<CircleOnTheGround>().UFO = scene.Saucer.transform;

        // The managers, all on the object named GameManager.
        scene.Manager = Obj("GameManager", V(0, 0, 0));
        // GameManager's Awake takes PlayerController with GetComponent, so both must stay on this
        // object.
        scene.Manager.AddComponent<GameManager>();
        var plc = scene.Manager.AddComponent<PlayerController>();
        plc.player = scene.Saucer;
        plc.BeamSource = beamSource.transform;
        plc.KidnappBeam = scene.Beam;
        var sounds = scene.Manager.AddComponent<SoundManager>();
        sounds.KidnappSound = scene.Manager.AddComponent<AudioSource>();
        // These are four separate AudioSources on one object: the first for kidnapping, then one
        // per BotType, indexed Cow, People, Car.
        sounds.BotSounds = new[] { scene.Manager.AddComponent<AudioSource>(), scene.Manager.AddComponent<AudioSource>(), scene.Manager.AddComponent<AudioSource>() };
        scene.Manager.AddComponent<SpecialEffects>().ExplodeFX = explodeFX;
        var enemies = scene.Manager.AddComponent<EnemiesManager>();
        enemies.MaxHelicopters = 5;
        enemies.HelicopterBotPrefabs = new[] { heliPrefab };
        enemies.GroundBotPrefabs = new GameObject[0];
        var traffic = scene.Manager.AddComponent<Traffic>();
        traffic.CriminalPrefab = new[] { carPrefab };
        traffic.MaxCars = 25;
        var cowSpawn = scene.Manager.AddComponent<CowSpawn>();
        cowSpawn.CowPrefab = new[] { cowPrefab };
        cowSpawn.parrent = Obj("Cows", V(0, 0, 0)).transform;
        cowSpawn.SpawnPoints = new[] { V(20, 0.5f, 20), V(30, 0.5f, 20), V(20, 0.5f, 30), V(30, 0.5f, 30) }
            .Select(p => Obj("CowSpawnPoint", p).transform).ToArray();
        scene.Manager.AddComponent<PeopleTraffic>();
        var parking = scene.Manager.AddComponent<CarWaypointsDrawLines>();
        parking.Cars = new[] { carPrefab };
        parking.MaxCars = 4;
        parking.Heli = heliPrefab;

        // The roads in the west: waypoints, a brake zone, and the parking markers.
        foreach (var p in new[] { V(-150, 0, -50), V(-150, 0, 50), V(-250, 0, -50), V(-250, 0, 50), V(-200, 0, 0) })
            Obj("WP", p).AddComponent<WP>();
        var brakeZone = Obj("BrakeZone", V(-200, 0, 0));
        Box(brakeZone, V(20, 4, 20), true);
        // The zone shares the centre waypoint's position (-200, 0, 0), and its 20 × 4 × 20 trigger
        // spans x -210 to -190 and z -10 to 10; a Car stands still while its inBrakeZone is set.
        brakeZone.AddComponent<breakzone>();
        foreach (var p in new[] { V(-180, 0, 100), V(-180, 0, 120), V(-220, 0, 100), V(-220, 0, 120) })
        {
            var marker = Obj("CarWaypoint", p, null, "CarWaypoint");
            marker.AddComponent<CarWaypoint>();
            marker.AddComponent<MeshRenderer>();
        }

        // Buildings in the north, a house in the south-east, trees for the Optimizer.
        scene.Buildings = new[] { V(30, 0, 80), V(-30, 0, 80) }.Select(p =>
        {
            var b = Obj("Building", p, null, "Building");
            // The size is set directly rather than through Box: 10 wide and 60 tall, centred on
            // the base position, so the box reaches from y -30 to 30.
            b.AddComponent<BoxCollider>().size = V(10, 60, 10);
            var building = b.AddComponent<Building>();
            building.Height = 30;
            return building;
        }).ToArray();
        var house = Obj("House", V(60, 0, -60), null, "Hous");
        Box(house, V(10, 10, 10));
        var explosion = house.AddComponent<Explosion>();
        explosion.House = Obj("HouseModel", V(0, 0, 0), house.transform);
        explosion.houseHeatlth = 5;
        explosion.DeathTime = 5;
        explosion.HelthBar = Obj("HealthBar", V(0, 12, 0), house.transform);
        var indicator = explosion.HelthBar.AddComponent<HealthIndicator>();
        indicator.ind = Obj("Red", V(0, 0, 0), explosion.HelthBar.transform).AddComponent<Image>();
        indicator.indb = Obj("White", V(0, 0, 0), explosion.HelthBar.transform).AddComponent<Image>();
        foreach (var p in new[] { V(0, 0, 100), V(100, 0, 0), V(0, 0, -300), V(-300, 0, 0) })
            Obj("Tree", p, null, "Tree");

        // Civilians walking a square in the south.
        var nodes = new[] { V(0, 0, -40), V(20, 0, -40), V(20, 0, -60), V(0, 0, -60) }.Select(p => Obj("Waypoint", p)).ToArray();
        for (int i = 0; i < nodes.Length; i++)
            nodes[i].AddComponent<Waypoint>().possibleNodes = new[] { nodes[(i + 1) % nodes.Length] };
        foreach (var node in new[] { nodes[0], nodes[2] })
            Civilian(node.transform.position);

        // The map camera, its slider wired to it as the scene does.
        var mapCamera = Obj("MapCamera", V(0, 100, 0));
        scene.MapCamera = mapCamera.AddComponent<Camera>();
        scene.MapCamera.orthographicSize = 50;
        var map = mapCamera.AddComponent<CameraMapPosition>();
        map.mapGroundPlane = ground.transform;
        map.minSizeCam = 20;
        map.maxSizeCam = 150;
        map.sliderObject = Obj("MapSlider", V(0, 0, 0));
        scene.MapSlider = map.sliderObject.AddComponent<Slider>();
        // The listener ignores the value it receives; Slider calls it only when the clamped value
        // changes.
        scene.MapSlider.onValueChanged.AddListener(value => map.ChangeCameraSizeValue());
        // camSlider is private, so it is set by reflection, like an Inspector field.
        Engine.Set(map, "camSlider", scene.MapSlider);

        return scene;
    }
}
