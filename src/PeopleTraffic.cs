/*
 * Gathers every Waypoint in the scene in Awake and, through the shared Instance, lets callers ask
 * for a waypoint near a given transform.
 */
using UnityEngine;

public class PeopleTraffic : MonoBehaviour
{

    public Waypoint[] WPointsPeople;
    int newTargetNum;

    static PeopleTraffic _instance;
    public static PeopleTraffic Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PeopleTraffic>();
            }
            return _instance;
        }
    }

    float minDistanse = 10000;

    void Awake()
    {
        WPointsPeople = FindObjectsOfType<Waypoint>();
    }

    // Use this for initialization
    void Start()
    {


    }

    /// <summary>
    /// Returns the first waypoint in array order that lies within 40 units, which is not
    /// necessarily the closest; if none is that close, it logs and returns a random waypoint.
    /// </summary>
    public Waypoint FindNearTarget(Transform target)
    {

        for (int i = 0; i < WPointsPeople.Length; i++)
        {
            float distance = (WPointsPeople[i].transform.position - target.position).magnitude;

            if (distance < 40)
            {
                return WPointsPeople[i];
            }
        }
        Debug.Log("Bot  cant find  near Point ");
        return WPointsPeople[Random.Range(0, WPointsPeople.Length)];
    }




    void Update()
    {

    }

}
