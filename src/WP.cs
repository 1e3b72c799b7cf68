using UnityEngine;

/// <summary>
/// A waypoint marker.
/// </summary>
public class WP : MonoBehaviour
{
}
