/*
 * Holds a car's MyTube object, a child that GameScene creates.
 */
using UnityEngine;

public class CriminalStats : MonoBehaviour
{
    public GameObject MyTube;
}
