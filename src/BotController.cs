using UnityEngine;

public class BotController : MonoBehaviour
{
    /// <summary>
    /// The arrow shown while the bot is the target.
    /// </summary>
    public GameObject StrelkaB;
}
