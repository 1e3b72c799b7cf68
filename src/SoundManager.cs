/*
 * Plays the saucer's sounds through a singleton that is found with FindObjectOfType on first use
 * and then cached; the scene assigns the AudioSource fields.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    static SoundManager _instance;
    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundManager>();
            }
            return _instance;
        }
    }

    public AudioSource KidnappSound;
    /// <summary>
    /// One sound for each GameManager.BotType, in its order.
    /// </summary>
    public AudioSource[] BotSounds;

    public void Kidnapp()
    {
        KidnappSound.Play();
    }

    public void KidnapSound(GameManager.BotType type)
    {
        // The enum's value is the index, so Car uses BotSounds[2] and the array needs at least
        // three sources.
        BotSounds[(int)type].Play();
    }
}
