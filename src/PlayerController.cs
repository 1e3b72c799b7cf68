using UnityEngine;

/// <summary>
/// The saucer's state that the other scripts read and change.
/// </summary>
public class PlayerController : MonoBehaviour
{
    static PlayerController _instance;
    public static PlayerController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayerController>();
            }
            return _instance;
        }
    }

    public GameObject player;

    public Transform PlayerTransform
    {
        get { return player.transform; }
    }

    public Transform BeamSource;
    /// <summary>
    /// Active while the beam is on.
    /// </summary>
    public GameObject KidnappBeam;

    public float energyCurrent;
    public float energyMax = 100;
    public float healthMax = 100;

    /// <summary>
    /// Set while the beam holds something that cannot be taken (GrabbedCar).
    /// </summary>
    public bool GrabBeamBusy;
    public GameObject GrabbedCar;

    public GameObject TargetEnem;
    public int counterHouses;
}
