/*
 * Keeps a waypoint network populated with traffic. Start collects every object tagged CarWaypoint,
 * hides its mesh and spawns one random car on every second waypoint. Update then runs a repeating
 * countdown: each tick adds one car at a random waypoint while CurrentCars is under MaxCars. Every
 * eleventh tick it can also add up to two helicopters and up to two tanks, gated by HeliHave and
 * TankHave. The Current counters only rise in this file.
 */
using UnityEngine;

public class CarWaypointsDrawLines : MonoBehaviour {

    public int CurrentCars = 0;

    public bool isOn = true;

    public Color color = Color.green;

    public int MaxCars = 50;
    public float Timer = 1;
    /// <summary>
    /// Countdown toward the next spawn tick. It starts at 0, so the first tick happens on the first
    /// Update.
    /// </summary>
    float t;

    public GameObject[] Cars;

    public GameObject[] Tanks;

    public int CurrentHelis = 0;
    public int CurrentTanks = 0;
    public int MaxHelis = 10;
    public int MaxTanks = 10;

    public GameObject Heli;

    public AudioSource SoundExplodeFX;

    /// <summary>
    /// Parallel arrays built in Start, where index i in each one refers to the same waypoint
    /// object.
    /// </summary>
    GameObject[] gos; 
    Transform[] trs;
    CarWaypoint[] cws;
    MeshRenderer[] mrs;

    public int MissionWhiteCarCounter;
    public int MissionGreyCarCounter;
    public int MissionYellowCarCounter;
    public int MissionRedCarCounter;
    public int MissionTankCounter;
    public int MissionHeliCounter;
    public int MissionPeopleCounter;
    public int MissionBuildingCounter;

    Vector3 up;

    public bool HeliHave = false;
    public bool TankHave = false;

    public GameManager GM;
    void Start ()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();

        up = new Vector3(0, 2, 0);
        gos = GameObject.FindGameObjectsWithTag("CarWaypoint");
        trs = new Transform[gos.Length];
        cws = new CarWaypoint[gos.Length];
        mrs = new MeshRenderer[gos.Length];
        for (int i = 0; i < gos.Length; i++)
        {
            trs[i] = gos[i].transform;
            cws[i] = gos[i].GetComponent<CarWaypoint>();
            mrs[i] = gos[i].GetComponent<MeshRenderer>();
            // Waypoint meshes are hidden at runtime; only their positions are used.
            mrs[i].enabled = false;
        }

        // Stepping by 2 fills the even indices. For example, 7 waypoints get cars at indices 0, 2,
        // 4 and 6, which makes 4 cars. This count can already exceed MaxCars, in which case Update
        // adds none.
        for (int i = 0; i < trs.Length; i+=2)
        {
            Instantiate(Cars[Random.Range(0, Cars.Length)], trs[i].position, Quaternion.identity);
            CurrentCars += 1;
        }

        // Both checks can apply. A healthMax of 300 raises MaxHelis from 10 to 15, and 600 raises
        // it to 25.
        if (GM.PLC.healthMax > 200)
            MaxHelis += 5;

        if (GM.PLC.healthMax > 500)
            MaxHelis += 10;


    }

    /// <summary>
    /// Counts spawn ticks. Helicopters and tanks are considered when it passes 10, which is every
    /// 11th tick or about 11 seconds with Timer = 1.
    /// </summary>
    int k;


    void Update ()
    {
        if (isOn)
        {
            t -= Time.deltaTime;
            if (t < 0)
            {
                // Resetting to Timer rather than adding it drops any overshoot, so ticks drift
                // slightly later than exact multiples of Timer.
                t = Timer;
                if (CurrentCars < MaxCars)
                {
                    Instantiate(Cars[Random.Range(0, Cars.Length)], trs[Random.Range(0, trs.Length)].position, Quaternion.identity);
                    CurrentCars += 1;
                }

                k += 1;
                if (k > 10)
                {
                    k = 0;
                    if (HeliHave)
                    {
                        Debug.Log("LOLO");
                        // Each of the two checks spawns one helicopter, so at most two per cycle,
                        // and never above MaxHelis.
                        if (CurrentHelis < MaxHelis)
                        {
                            Debug.Log("Create Heli");
                            // The integer overload of Random.Range gives a height of 20 to 39
                            // units above the chosen waypoint.
                            Instantiate(Heli, trs[Random.Range(0, trs.Length)].position + new Vector3(0, Random.Range(20,40), 0), Quaternion.identity);
                            CurrentHelis += 1;
                        }

                        if (CurrentHelis < MaxHelis)
                        {
                            Debug.Log("Create Heli");
                            Instantiate(Heli, trs[Random.Range(0, trs.Length)].position + new Vector3(0, Random.Range(20, 40), 0), Quaternion.identity);

                            CurrentHelis += 1;
                        }
                    }

                    if (TankHave)
                    {
                        Debug.Log("LOLO1");
                        // Like helicopters, up to two tanks per cycle, each a random prefab from
                        // Tanks at a random waypoint.
                        if (CurrentTanks < MaxTanks)
                        {
                            Debug.Log("Create Tank");
                            Instantiate(Tanks[Random.Range(0, Tanks.Length)], trs[Random.Range(0, trs.Length)].position, Quaternion.identity);
                            CurrentTanks += 1;
                        }

                        if (CurrentTanks < MaxTanks)
                        {
                            Debug.Log("Create Tank");
                            Instantiate(Tanks[Random.Range(0, Tanks.Length)], trs[Random.Range(0, trs.Length)].position, Quaternion.identity);
                            CurrentTanks += 1;
                        }
                    }
                }
            }
        }
    }
}
