/*
 * Counts bullet hits on a house, with a cooldown. After five counted hits it sinks and shakes the
 * house until a timer runs out, then adds to the player's house counter, grants 50 XP and destroys
 * this object. The health bar shows only while a playercat collider is inside the trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class Explosion : MonoBehaviour
{

    public GameObject House;
    public int count;
    public int houseHeatlth;
    public int DeathTime;
    public GameObject HelthBar;
    public float t;

    public GameObject White, Red;
    // Start is called before the first frame update
    void Start()
    {
        Red = HelthBar.GetComponent<HealthIndicator>().ind.gameObject;
        White = HelthBar.GetComponent<HealthIndicator>().indb.gameObject;
        Red.SetActive(false);
        White.SetActive(false);
    }
    public void OnTriggerEnter(Collider other)
    {
        // A hit counts only once t has fallen to 3 or less; with DeathTime 5 the next counted hit
        // comes at least 2 s later.
        if (other.CompareTag("Bullet") && t <= 3)
        {
            count++;
            houseHeatlth--;
            t = DeathTime;
        }
        if (other.CompareTag("playercat"))
        {
            Red.SetActive(true);
            White.SetActive(true);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("playercat"))
        {
            Red.SetActive(false);
            White.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        t -= Time.deltaTime;
        if (count >= 5)
        {
            House.transform.localPosition -= new Vector3(0, 0.02f, 0);
            // Integer Random.Range excludes 2, so x tilts by -1, 0 or 1 degree each frame.
            House.transform.eulerAngles = new Vector3(House.transform.eulerAngles.x + Random.Range(-1,2), House.transform.eulerAngles.y,
            House.transform.eulerAngles.z);
            if (t <= 0)
            {
                GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
                gm.PLC.counterHouses++;
                gm.playerInfo.XP = gm.playerInfo.XP + 50;
                Destroy(gameObject);
            }
        }
    }
}
