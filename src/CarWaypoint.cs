using UnityEngine;

/// <summary>
/// A waypoint marker.
/// </summary>
public class CarWaypoint : MonoBehaviour
{
}
