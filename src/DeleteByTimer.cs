/*
 * Removes the object Timer seconds after it wakes: IsHide deactivates it instead of destroying it.
 */
using UnityEngine;

public class DeleteByTimer : MonoBehaviour
{
    public bool IsHide = false;
    public float Timer = 1;
    private float t;
    void Awake()
    {
        t = Timer;
    }
    private void OnEnable()
    {
        // Only in hide mode is the countdown restarted on re-enable.
        if (IsHide)
            t = Timer;
    }
    void Update ()
	{
		t -= Time.deltaTime;
		
		if(t < 0)
		{
			if (IsHide)
                gameObject.SetActive(false);
            else
                Destroy(gameObject);
		} 
	}
}
