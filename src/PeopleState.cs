/*
 * Drives a civilian through a Gamelogic StateMachine over CivilianState. Update ticks the machine
 * and mirrors the current state into a serialized field. In Sit, Stay and WalkAround, a coroutine
 * checks every 5 seconds whether the player is within afreidRadius. When the player is, MakeChoise
 * picks RunToAtack or RunAway at even odds. RunToAtack turns into Atack on arrival and returns
 * after 1 second. Kick and Hummer drain life, and the first lethal hit enters Die.
 */
using UnityEngine;
using System.Collections;

public class PeopleState : MonoBehaviour
{
    public GameObject curNode;
    Waypoint curNodeWP;
    public GameObject preNode;
    GameObject newNode;

    [SerializeField]
    CharacterController CC;

    public PhysicMaterial physicMaterial;

    public enum CivilianState
    {
        None,
        RunAway,
        Sit,
        Stay,
        WalkAround,
        RunToAtack,
        Atack,
        Die
    }

    [SerializeField]
    CivilianState ONLYTOSEEE;
    /// <summary>
    /// AddState takes enter, per-frame and exit callbacks in that order.
    /// </summary>
    Gamelogic.Extensions.StateMachine<CivilianState> state;
    public CivilianState startState;

    public Animator anim;
    public UnityEngine.AI.NavMeshAgent aiBot;

    bool dead = false;
    bool scared = false;
    bool startFindPlayerCoro = false;

    [SerializeField]
    GameObject trigerAttack;
    [SerializeField]
    GameObject Player;

    int life = 10;

    [SerializeField]
    float timerCivilAttack = 0;

    float timerFindNode = 0;

    float afreidRadius = 5;

    void InitStateMachine()
    {
        state = new Gamelogic.Extensions.StateMachine<CivilianState>();
        state.AddState(CivilianState.None);
        state.AddState(CivilianState.RunAway, RunAwayStart, FingNodeUpdate, RunAwayEnd);
        state.AddState(CivilianState.Sit, SetAnimation, ListenDenger, AgresivStart);
        state.AddState(CivilianState.Stay, SetAnimation, ListenDenger, AgresivStart);
        state.AddState(CivilianState.WalkAround, FingNode, ListenDenger, AgresivStart);
        state.AddState(CivilianState.RunToAtack, RunToAtackStart, RunToAtackUpdate, RunToAtackEnd);
        state.AddState(CivilianState.Atack, AtackStart, AtackUpdate, AtackEnd);
        state.AddState(CivilianState.Die, DieStart, DieUpdate, DieEnd);
        // Starting from None means the later switch to startState runs that state's enter
        // callback.
        state.CurrentState = CivilianState.None; 
    }

    private void Awake()
    {
        // Requires PlayerController.Instance to exist before this Awake.
        Player = PlayerController.Instance.player;
        CC = GetComponent<CharacterController>();
        CC.sharedMaterial = physicMaterial;
        anim = GetComponentInChildren<Animator>();
        aiBot = GetComponentInChildren<UnityEngine.AI.NavMeshAgent>();
    }
    void Start()
    {
        if (PeopleTraffic.Instance!=null)
        {
        }

        InitStateMachine();

        // This runs after InitStateMachine, and StartWalcAr also depends on the state machine
        // created here.
        state.CurrentState = startState; 
    }
    public void StartWalcAr()
    {
        state.CurrentState = CivilianState.WalkAround;
    }

    void FingNode()
    {
        // Adopts the nearest waypoint only when none is assigned.
        if (curNode == null)
        {
            curNode = PeopleTraffic.Instance.FindNearTarget(this.transform).gameObject;
            curNodeWP = PeopleTraffic.Instance.FindNearTarget(this.transform);
        }
        // If the agent is not on the NavMesh, the civilian is placed on the node instead of
        // walking to it.
        if (aiBot.isOnNavMesh)
        {
            aiBot.SetDestination(curNode.transform.position);
        }
        else
            transform.position = curNode.transform.position; 

        aiBot.enabled = true;
        anim.SetFloat("moveForward", 1);
    }


    /// <summary>
    /// Needs curNode already set. This follows the waypoint chain for 10 seconds, after which
    /// FingNodeUpdate decides again.
    /// </summary>
    void RunAwayStart()
    {
        aiBot.enabled = true;
        aiBot.SetDestination(curNode.transform.position);

        timerFindNode = 10;
    }

    /// <summary>
    /// Entering Sit or Stay clears scared, so danger checks resume.
    /// </summary>
    void SetAnimation()
    {
        scared = false;
        if (state.CurrentState == CivilianState.Sit)
        {
            anim.SetBool("siting", true);
            anim.SetTrigger("sit");
            // The controller is lowered to 0.9 to match the sitting pose.
            CC.height = 0.9f;
        }
        if (state.CurrentState == CivilianState.Stay)
        {
            anim.SetBool("siting", false);
        }

        anim.SetFloat("moveForward", 0);

    }

    void RunToAtackStart()
    {
        aiBot.enabled = true;
        aiBot.SetDestination(Player.transform.position);

        transform.rotation = Quaternion.LookRotation(Player.transform.position.XZ() - transform.position.XZ());
    }


    void AtackStart()
    {
        aiBot.enabled = false;

        anim.SetTrigger("kick");

        trigerAttack.SetActive(true);

        // The kick lasts 1 second before AtackUpdate returns to RunToAtack.
        timerCivilAttack = 1;
    }


    void DieStart()
    {
        DownUpdate();
        // Setting the destination to the current position stops movement before the agent is
        // disabled.
        aiBot.SetDestination(transform.position);

        aiBot.enabled = false;
        aiBot.enabled = false;

        anim.SetTrigger("die");
        anim.SetBool("dead", true);

        trigerAttack.SetActive(false);
        CC.enabled = false;

        // Every child collider is disabled, so the body no longer receives hits or triggers.
        foreach (Collider col in GetComponentsInChildren<Collider>())
            col.enabled = false;

    }
    void DownUpdate()
    {
        // Acts only while local y is above -2.8, moving the body 2.9 units below the XZ() value of
        // its local position.
        if (transform.localPosition.y > -2.8f)
        {
            transform.localPosition = transform.localPosition.XZ() - Vector3.up * 2.9f;
        }
    }
    void FingNodeUpdate()
    {

        if (timerFindNode > 0)
        {
            timerFindNode -= Time.deltaTime;

            DistanseUpdate();
        }
        else
        {
            // After the 10 seconds, a player still nearby triggers a new choice; otherwise the
            // civilian calms to Stay.
            if (InScraredRadius())
            {
                MakeChoise();
            }
            else
                state.CurrentState = CivilianState.Stay;
        }
    }



    void ListenDenger()
    {
        // startFindPlayerCoro allows one pending check at a time. Scared stops new ones until Sit
        // or Stay is entered again.
        if (!scared && !startFindPlayerCoro)
        {
            StartCoroutine(FindPlayerCoroutine());
        }
        DistanseUpdate();
    }

    IEnumerator FindPlayerCoroutine()
    {
        startFindPlayerCoro = true;

        yield return new WaitForSeconds(5f);

        // Checks the distance only after the 5 second wait, and skips it if the civilian died
        // meanwhile.
        if (!dead && InScraredRadius())
        {
            scared = true;
            MakeChoise();
        }

        startFindPlayerCoro = false;
    }
    bool InScraredRadius()
    {
        if ((transform.position - Player.transform.position).magnitude < afreidRadius)
        {
            return true;
        }
        return false;
    }

    void RunToAtackUpdate()
    {
        if (aiBot.isOnNavMesh)
        {
            // A squared distance of 0.2 is about 0.45 units. The destination is where the player
            // stood when RunToAtack began.
            if ((transform.position - aiBot.destination).sqrMagnitude < 0.2)
            {
                state.CurrentState = CivilianState.Atack;
            }
        }
    }
    void AtackUpdate()
    {
        timerCivilAttack -= Time.deltaTime;
        if (timerCivilAttack <= 0)
        {
            // Re-entering RunToAtack retargets the player's current position.
            state.CurrentState = CivilianState.RunToAtack;  
        }
    }
    void DieUpdate()
    {

    } 
    void RunAwayEnd()
    {

    } 
    void AgresivStart()
    {

    }
    void RunToAtackEnd()
    {
        aiBot.enabled = false;
    }

    void AtackEnd()
    {

    }
    void DieEnd()
    {

    }
    void MakeChoise()
    {
        // The integer overload returns 0 or 1, so each choice has a 50% chance.
        int i = Random.Range(0, 2);
        if (i == 0)
        {
            state.CurrentState = CivilianState.RunToAtack;
        }
        else
        {

            state.CurrentState = CivilianState.RunAway;
        }
    }
   void Update()
   {
        state.Update();
        ONLYTOSEEE = state.CurrentState;
   }


    public void Kick()
    {
        anim.SetFloat("dieVersion", Random.Range(0f, 0.7f));
        // From 10 life, two kicks kill, while one Hummer hit takes all 10.
        life -= 5;
        CheckLife();
    }

    public void Hummer()
    {
        anim.SetFloat("dieVersion", 1);
        life -= 10;
        CheckLife();
    }

    void CheckLife()
    {
        if (life <= 0)
        {
            // The dead flag makes Die run its enter callback only once despite further hits.
            if (!dead)
            {
                dead = true;
                
                state.CurrentState = CivilianState.Die;

            }
        }
        else
        {
            anim.SetTrigger("kick");
        }
    }


    public GameObject FindNewNode()
    {
        // Always advances to the first entry of the current waypoint's possibleNodes.
        newNode = curNode.GetComponent<Waypoint>().possibleNodes[0];
        preNode = curNode;
        return newNode;
    }


    void DistanseUpdate()
    {
        if (curNode == null)
            return;
        if (aiBot.isOnNavMesh)
        {
            // Within 0.5 units of the node, the civilian moves on to the next one.
            if (Vector3.Distance(curNode.transform.position, transform.position) <= 0.5f)
            {
                curNode = FindNewNode();
                aiBot.SetDestination(curNode.transform.position);

                newNode = null;
            }
        }


    }

}
