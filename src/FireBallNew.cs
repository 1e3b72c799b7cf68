/*
 * Flies along its own forward axis at Speed units per second and removes itself after Timer
 * seconds. When it touches a Car, Heli or Building, it calls that target's Damage with Power and
 * then destroys itself; only buildings also spawn ExplosionFX.
 */
using UnityEngine;


public class FireBallNew : MonoBehaviour
{
    public GameObject ExplosionFX;

    public float Speed = 20;
    public int Power = 100;
    public float Timer = 4;

    float t;
    Vector3 fw;
    void Awake()
    {
        t = Timer;
        fw = new Vector3(0, 0, 1);
    }   

    void Update()
    {
        t -= Time.deltaTime;
        // Destroy takes effect at the end of the frame, so this frame's move still happens.
        if (t < 0) Destroy(gameObject);
        transform.Translate(fw * Speed * Time.deltaTime);
    }    

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Car"))
        {
            col.GetComponent<BotCar>().Damage(Power);
            Destroy(gameObject);
        }
        else
        if (col.CompareTag("Heli"))
        {
            col.GetComponent<BotHeli>().Damage(Power);
            Destroy(gameObject);
        }
        else
        if (col.CompareTag("Building"))
        {
            col.GetComponent<Building>().Damage(Power);
            Instantiate(ExplosionFX, transform.position, Quaternion.identity);
            Destroy(gameObject);

        }
            
        
    }
}
