using UnityEngine;
using System;

public class Building: MonoBehaviour
{
	public float Health = 150;
	public float Height = 10;

    public bool DoNotCalculateHealth = false;

	const float HEIGHT_TO_HEALTH = 4f;

    public bool CustomExplodeFX = false;
    public GameObject ExplodeFX;

    Vector3 DefaultPosition;

    float maxHealth;

    CarWaypointsDrawLines cwps;

	void Awake()
	{
        DefaultPosition = transform.position;
		// Height 10 gives 40 health, overriding the Inspector value.
		if(!DoNotCalculateHealth)
			Health = (int) (Height * HEIGHT_TO_HEALTH);

        maxHealth = Health;

        
	}

    public void Damage(float d)
	{
		Health -= d;
		// Tilt scales with damage over height, so tall buildings shake less per hit.
		transform.Rotate(new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * d * 6 / Height);
        // Sinks as health drops, but never below 10% of the way down until destroyed.
        transform.position = Vector3.Lerp(DefaultPosition + Vector3.down * Height, DefaultPosition, Mathf.Max(0.1f,Health / maxHealth));

        GameManager.Instance.EarnXP(d/2);

        // Destruction needs health strictly below zero; exactly zero leaves it standing. It happens
        // once, on the hit that crosses zero, as Destroy takes effect only at the end of the frame.
        if (Health < 0 && Health + d >= 0)
		{
			if(CustomExplodeFX)
				Instantiate(ExplodeFX, transform.position, Quaternion.identity);
			else
				Instantiate(SpecialEffects.Instance.ExplodeFX, transform.position + Vector3.up * Height, Quaternion.identity);

            EnemiesManager.Instance.BuildingCrashed();

            GameManager.Instance.EarnXP(Height);
           print("BuildingName"+ gameObject.name);
			Destroy(gameObject);
            
		}
	}
}
