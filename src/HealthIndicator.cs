/*
 * Holds the health bar's two Images, which GameScene wires up.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthIndicator : MonoBehaviour
{
    public Image ind, indb;
}
