using UnityEngine;

/// <summary>
/// Keeps the player's progress. Sits on the object named GameManager beside the PlayerController.
/// </summary>
public class GameManager : MonoBehaviour
{
    static GameManager _instance;
    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// What the beam takes.
    /// </summary>
    public enum BotType { Cow, People, Car }

    [System.Serializable]
    public class PlayerInfo
    {
        public float XP;
    }

    public PlayerInfo playerInfo = new PlayerInfo();

    public PlayerController PLC;

    void Awake()
    {
        PLC = GetComponent<PlayerController>();
    }

    public void EarnXP(float xp)
    {
        playerInfo.XP += xp;
    }

    public void KidnapEnemy(BotType type, int reward)
    {
        EarnXP(reward);
    }
}
