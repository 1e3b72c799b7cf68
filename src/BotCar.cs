using UnityEngine;

public class BotCar : MonoBehaviour
{
    public float Health = 100;

    public void Damage(float d)
    {
        Health -= d;
        // As with buildings, destruction needs health strictly below zero.
        if (Health < 0)
        {
            EnemiesManager.Instance.CarDestroyed();
            Traffic.Instance.RemoveNPC(gameObject);
        }
    }
}
