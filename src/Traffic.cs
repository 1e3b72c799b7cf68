/*
 * Keeps civil car traffic running on the WP waypoints. Start gathers the waypoints and spawns 20
 * cars without checking MaxCars. After that, Update adds one car every 3 seconds while Cars holds
 * fewer than MaxCars, and RemoveNPC drops a car from the list before destroying it, which frees
 * room under the cap.
 */
using System.Collections.Generic;
using UnityEngine;

public class Traffic : MonoBehaviour
{
    GameObject NPC;

    public GameObject[] CriminalPrefab;
    public WP[] wp;
    public List<GameObject> Cars;
    public int MaxCars = 40;

    static Traffic _instance;

    public static Traffic Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Traffic>();
            }
            return _instance;
        }
    }
    void Start()
    {
        Cars = new List<GameObject>();

        wp = FindObjectsOfType<WP>();

        for (int t = 0; t < 20; t++)
        {
            SpawnRandomNPC();
        }


    }

    /// <summary>
    /// Turns a criminal prefab into a civil car: it starts at a random waypoint with current_wp set
    /// to that waypoint, its MyTube object is hidden, and its CriminalStats component is removed.
    /// </summary>
    public void SpawnRandomNPC()
    {

        int RandomSpawn = Random.Range(0, wp.Length);
        NPC = Instantiate(CriminalPrefab[Random.Range(0, CriminalPrefab.Length)], wp[RandomSpawn].transform.position, Quaternion.identity);
        NPC.GetComponent<Car>().current_wp = wp[RandomSpawn].transform;
        NPC.GetComponent<Car>().botType = Car.BotType.Civil;
        NPC.name = "CarBotCivil";
        NPC.tag = "Car";
        NPC.GetComponent<CriminalStats>().MyTube.SetActive(false);
        Destroy(NPC.GetComponent<CriminalStats>());
        Cars.Add(NPC);
    }



    public void RemoveNPC(GameObject DeadCar)
    {
        Cars.Remove(DeadCar);
        Destroy(DeadCar);
    }


    float Timer = 0;



    void Update()
    {
        Timer += Time.deltaTime;
        if (Timer > 3)
        {
            NewCar();
            Timer = 0;
        }


    }

    void NewCar()
    {
        if (Cars.Count < MaxCars)
        {
            SpawnRandomNPC();

        }
    }
}
