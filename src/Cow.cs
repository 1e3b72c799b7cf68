/*
 * Lets the player's beam lift and collect this object, which may be a cow, a car or a person.
 * Entering a trigger tagged UfoBeam sets the kidnapped state: the NavMeshAgent and any Car or
 * PeopleState driver are switched off, and Update pulls the object toward PlayerController's
 * BeamSource. Within 2 units it is either collected or, if it cannot be kidnapped, held through
 * PlayerController's GrabBeamBusy and GrabbedCar, which every beamed object reads. On release the
 * body turns dynamic and NeedAgentFix makes Update restore navigation once the agent is back on
 * the NavMesh.
 */
using UnityEngine;
using System;
using UnityEngine.AI;

public class Cow : MonoBehaviour {

    bool Kidnapped = false;
    Rigidbody rb;

    NavMeshAgent agent;

    Transform BeamSource;

    public Animator anim;

    [SerializeField]
    GameManager.BotType type;

    void Start ()
    {
        rb = GetComponent<Rigidbody>();
        BeamSource = PlayerController.Instance.BeamSource;
        agent = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
    }
    float BeamPower = 2;

    Vector3 diff;

    public bool CanBeKidnapped = false;

    public int Reward = 100;

    void Update()
    {
        if (Kidnapped)
        {  
            diff = BeamSource.position - transform.position;
            // A squared distance below 4 means closer than 2 units to the beam source.
            if (diff.sqrMagnitude<4)
            {
                if (CanBeKidnapped)
                {
                    // Adds half of energyMax, with no clamp here. For example, 70 of 100 becomes
                    // 120.
                    PlayerController.Instance.energyCurrent += PlayerController.Instance.energyMax / 2;
                    EnemiesManager.Instance.SomethingKidnapped();
                    SoundManager.Instance.Kidnapp();
                    SoundManager.Instance.KidnapSound(type); 

                    // Beamed cars are removed from the Traffic list; anything else is treated as a
                    // spawned cow.
                    if (Traffic.Instance.Cars.Contains(gameObject))
                        Traffic.Instance.Cars.Remove(gameObject);
                    else        
                    CowSpawn.Instance.KillCow(gameObject);
                   
                    GameManager.Instance.KidnapEnemy(type, Reward);
                    Destroy(gameObject);
                }
                else
                {
                    // A non-collectable object claims the grab beam, and other beamed objects
                    // react to that in their own Update.
                    PlayerController.Instance.GrabBeamBusy = true;
                    PlayerController.Instance.GrabbedCar = gameObject;
                }
            }
            else
            if (!PlayerController.Instance.GrabBeamBusy)
            {
               
                // Rises at BeamPower, 2 units per second, while turning 60 degrees per second.
                transform.position += diff.normalized * BeamPower * Time.deltaTime;

                transform.Rotate(Vector3.up * Time.deltaTime * 60);
            }
            else
            {
                // Another object holds the grab beam, so this one is dropped.
                if (gameObject != PlayerController.Instance.GrabbedCar)
                    SetKidnapStatus(false);
                else
                {
                    // A held object keeps drifting in while within about 2.45 units (squared
                    // distance 6). Beyond that it frees the beam for others.
                    if (diff.sqrMagnitude < 6)
                    {
                        transform.position += diff.normalized * BeamPower * Time.deltaTime;
                    }
                    else
                        PlayerController.Instance.GrabBeamBusy = false;
                }

            }

            // Turning off the beam object releases whatever was being lifted.
            if (!PlayerController.Instance.KidnappBeam.activeSelf)
                SetKidnapStatus(false);
        }
        else if (NeedAgentFix)
        {
            // Flips the agent off and on, one step per frame, until it reports being on the
            // NavMesh.
            if (!agent.isOnNavMesh)
            {
                agent.enabled = !agent.enabled;
            }
            else
            {
                
                // Restores the Car or PeopleState driver and clears the flag. If neither component
                // exists, the flag stays set and this branch repeats every frame.
                if (GetComponent<Car>() != null)
                {
                    GetComponent<Car>().enabled = true;
                    rb.isKinematic = true;
                    NeedAgentFix = false;
                }
                if (GetComponent<PeopleState>() != null)
                {
                    GetComponent<PeopleState>().enabled = true;
                    GetComponent<PeopleState>().StartWalcAr();
                    rb.isKinematic = true;
                    NeedAgentFix = false;
                }
            }

        }
    }


    /// <summary>
    /// With an agent, lifting makes the body kinematic so direct transform moves aren't fought by
    /// physics. Release makes it dynamic so it falls, and defers agent recovery to Update. Without
    /// an agent, kinematic simply follows the kidnap flag. The "fly" trigger fires on both lift and
    /// release.
    /// </summary>
    void SetKidnapStatus(bool kidnap)
    {
        Kidnapped = kidnap;
        if (agent != null)
        {
            agent.enabled = !kidnap;
            if (kidnap)
            {
                if (GetComponent<Car>() != null)
                {
                    GetComponent<Car>().enabled = false;
                }
                if (GetComponent<PeopleState>() != null)
                {
                    GetComponent<PeopleState>().enabled = false;
                }
                rb.isKinematic = true;
            }
            else
            {
                rb.isKinematic = false;
                NeedAgentFix = true;
            }
        }
        else
            rb.isKinematic = kidnap;

        if (anim != null)
        {
            anim.SetTrigger("fly");
            anim.SetBool("flying", kidnap);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("UfoBeam"))
        {
            SetKidnapStatus(true);
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("UfoBeam"))
        {
            SetKidnapStatus(false);
        }
        // This runs on any trigger exit, not only the beam's, and frees the grab beam if this
        // object held it.
        if (PlayerController.Instance.GrabbedCar == gameObject)
        {
            PlayerController.Instance.GrabBeamBusy = false;
        }


    }

    bool NeedAgentFix = false;
}
