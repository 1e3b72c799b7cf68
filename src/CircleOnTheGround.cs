using UnityEngine;

public class CircleOnTheGround : MonoBehaviour
{
    public Transform UFO;
    Ray ray;
    RaycastHit hit;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Casts from 2 units below the UFO, up to 50 units down. On a miss, the marker is placed
        // 50 units below the UFO.
        ray = new Ray(UFO.position + new Vector3(0, -2f, 0), Vector3.down);
        if (Physics.Raycast(ray, out hit, 50))
        {
            transform.position = hit.point;
        }
        else
        {
            transform.position = UFO.position + Vector3.down * 50;
        }
            
    }
}
