/*
 * Trigger zone that, while an Animal- or Hous-tagged collider is inside, stores it as
 * PlayerController's TargetEnem, sets enter and shows an animal's StrelkaB object; leaving clears
 * all three.
 */
using UnityEngine;

public class EnemyTrig : MonoBehaviour
{
    public bool enter;

    private PlayerController plc;
    // Start is called before the first frame update
    void Start()
    {
        // Needs a scene object named exactly GameManager that carries a PlayerController when
        // Start runs.
        plc = GameObject.Find("GameManager").GetComponent<PlayerController>();
    }
    public void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Animal") || other.CompareTag("Hous"))
        {
            plc.TargetEnem = other.gameObject;
            if (other.CompareTag("Animal"))
                other.gameObject.GetComponent<BotController>().StrelkaB.SetActive(true);
            enter = true;
        }
    }
    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Animal") || other.CompareTag("Hous"))
        {
            enter = false;
            plc.TargetEnem = null;
            if (other.CompareTag("Animal"))
                other.gameObject.GetComponent<BotController>().StrelkaB.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
