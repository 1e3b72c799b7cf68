/*
 * Spawns enemy bots in response to game events. Each public event method calls SpawnNewBot with a
 * probability. SpawnNewBot draws random waypoints from Traffic.Instance.wp, searches for one that
 * the distance test accepts, and instantiates a bot there unless that bot type's list is at its
 * cap. Nothing in this class removes list entries, so each cap counts every bot added here since
 * Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemiesManager : MonoBehaviour
{
    static EnemiesManager _instance;
    public static EnemiesManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<EnemiesManager>();
            }
            return _instance;
        }
    }

    [Header("Air units")]


    public int MaxHelicopters;
    public GameObject[] HelicopterBotPrefabs;
    public List<GameObject> HelicopterBots;

    [Header("Ground units")]
    public int MaxGround;
    public GameObject[] GroundBotPrefabs;
    public List<GameObject> GroundBots;

    [Header("Options")]
    public float MinDistanceToPlayer = 150;
    public float MaxDistanceToPlayer = 300;




    WP waypoint;
    GameObject newBot;

    public enum BotType { Helicopter, Ground };


    void Start()
    {

        HelicopterBots = new List<GameObject>();
        GroundBots = new List<GameObject>();


    }

    //Do not destroy!
    public void BuildingCrashed()
    {

        SpawnNewBot(BotType.Helicopter, 1, 0.5f);



    }

    //Do not destroy!
    public void CarDestroyed()
    {

        SpawnNewBot(BotType.Helicopter, 1, 0.2f);



    }

    //Do not destroy!
    public void SomethingKidnapped()
    {

        SpawnNewBot(BotType.Helicopter, 1, 0.5f);



    }



    /// <summary>
    /// One draw against probability gates all amount bots, so 0.2 spawns anything on about one call
    /// in five. If none of the 150 tries passes the distance test, the last waypoint drawn is used
    /// anyway.
    /// </summary>
    void SpawnNewBot(BotType botType, int amount, float probability)
    {


        if (Random.Range(0f, 1f) < probability)
        {

            for (int i = 0; i < amount; i++)
            {
                //Trying 150 time to find a good spawn
                for (int a = 0; a < 150; a++)
                {
                    waypoint = Traffic.Instance.wp[Random.Range(0, Traffic.Instance.wp.Length)];


                    if (PlayerCantSeeWp(waypoint.transform))
                    {
                        // Setting a to 150 ends the search and leaves waypoint on the accepted
                        // choice.
                        a = 150;
                    }

                }

                //Keep only the good spawn

                if (botType == BotType.Helicopter)
                {
                    if (HelicopterBots.Count < MaxHelicopters)
                    {
                        // Helicopters appear 10 to 29 units above the waypoint, because integer
                        // Random.Range excludes its upper bound.
                        newBot = Instantiate(HelicopterBotPrefabs[Random.Range(0, HelicopterBotPrefabs.Length)], waypoint.transform.position + Vector3.up * Random.Range(10, 30), Quaternion.identity);
                        HelicopterBots.Add(newBot);

                    }
                }
                else
                {
                    if (GroundBots.Count < MaxGround)
                    {
                        newBot = Instantiate(GroundBotPrefabs[Random.Range(0, GroundBotPrefabs.Length)], waypoint.transform.position, Quaternion.identity);
                        GroundBots.Add(newBot);

                    }

                }

            }



        }







    }


    /// <summary>
    /// True only when the waypoint lies in the ring from MinDistanceToPlayer to
    /// MaxDistanceToPlayer, bounds included; with the defaults of 150 and 300, a waypoint 200 away
    /// passes and one 100 away fails.
    /// </summary>
    bool PlayerCantSeeWp(Transform wp)
    {

        var distance = wp.position - PlayerController.Instance.PlayerTransform.position;

        if (distance.magnitude < MinDistanceToPlayer)
        {
            return false;
        }


        if ((wp.position - PlayerController.Instance.PlayerTransform.position).magnitude > MaxDistanceToPlayer)
        {

            return false;
        }



        return true;
    }






}
