using UnityEngine;

/// <summary>
/// A waypoint for civilians, linked to the next ones.
/// </summary>
public class Waypoint : MonoBehaviour
{
    public GameObject[] possibleNodes;
}
