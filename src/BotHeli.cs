using UnityEngine;

public class BotHeli : MonoBehaviour
{
    public float Health = 100;

    public void Damage(float d)
    {
        Health -= d;
        if (Health < 0)
        {
            // Leaving the list frees a place under MaxHelicopters.
            EnemiesManager.Instance.HelicopterBots.Remove(gameObject);
            Destroy(gameObject);
        }
    }
}
