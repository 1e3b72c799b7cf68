using UnityEngine;

public class FireBallExplosion : MonoBehaviour
{

    float t;
    void Awake()
    {
        // The effect removes itself one second of scaled time after spawning.
        t = 1;    
    }

    // Update is called once per frame
    void Update()
    {
        t -= Time.deltaTime;
        if (t < 0) Destroy(gameObject);

    }
}
