/*
 * Keeps one cow per spawn point. The Cows array runs parallel to SpawnPoints: NewCow fills a
 * random empty slot with a random prefab, and KillCow empties the slot holding a given object so
 * that a later NewCow can reuse it. Awake sizes the array and makes ten attempts, and Update makes
 * one more every 30 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class CowSpawn : MonoBehaviour
{
    static CowSpawn _instance;

    public static CowSpawn Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CowSpawn>();
            }
            return _instance;
        }
    }


    public GameObject[] CowPrefab;
    public Transform[] SpawnPoints;
    public GameObject[] Cows;
    public Transform parrent;

    List<int> FreeSpots;
    float Timer;


    /// <summary>
    /// Collects the indices of empty slots and picks one at random; with three points and only slot
    /// 1 empty, FreeSpots is [1] and the cow lands there. When every slot is filled, nothing
    /// spawns.
    /// </summary>
    void NewCow()
    {
        FreeSpots = new List<int>();

        for (int i = 0; i < SpawnPoints.Length; i++)
        {

            if (Cows[i] == null)
            {

                FreeSpots.Add(i);

            }


        }

        if (FreeSpots.Count > 0)
        {
            var randomSpawn = FreeSpots[Random.Range(0, FreeSpots.Count)];

            var randomCow = Random.Range(0, CowPrefab.Length);


            Cows[randomSpawn] = Instantiate(CowPrefab[randomCow], SpawnPoints[randomSpawn].position, SpawnPoints[randomSpawn].rotation);
            Cows[randomSpawn].transform.parent = parrent;
        }


    }

    public void KillCow(GameObject DeadCow)
    {
        for (int i = 0; i < Cows.Length; i++)
        {

            if (DeadCow == Cows[i])
            {

                Cows[i] = null;
                // Pushes i past any array length so the loop ends after the first match.
                i = 100000;

            }
        }


    }

    void Awake()
    {
        Cows = new GameObject[SpawnPoints.Length];



        for (int i = 0; i < 10; i++)
        {
            NewCow();
        }


    }

    void Update()
    {
        Timer += Time.deltaTime;
        if (Timer > 30)
        {
            NewCow();
            Timer = 0;
        }
    }
}
