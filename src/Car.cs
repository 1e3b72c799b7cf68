using UnityEngine;

/// <summary>
/// Drives straight to current_wp, then on to another of Traffic's waypoints; stands still while in
/// a brake zone.
/// </summary>
public class Car : MonoBehaviour
{
    public enum BotType { Civil, Criminal }

    public BotType botType = BotType.Criminal;
    public Transform current_wp;
    public bool inBrakeZone;
    public float Speed = 10;

    void Update()
    {
        if (inBrakeZone || current_wp == null)
            return;

        Vector3 diff = current_wp.position - transform.position;
        if (diff.magnitude < 1)
            current_wp = Traffic.Instance.wp[Random.Range(0, Traffic.Instance.wp.Length)].transform;
        else
            transform.position += diff.normalized * Speed * Time.deltaTime;
    }
}
