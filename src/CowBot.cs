/*
 * Every 3 seconds, cross-fades over 3 seconds into an animation name chosen at random from
 * MyAnimations.
 */
using UnityEngine;

public class CowBot : MonoBehaviour {

    Animation animation;

    public string[] MyAnimations = { "idle1","idle2","idle3"};

    void Awake()
    {
        animation = GetComponent<Animation>();
    }
    void AnimUpd()
    {
        // The names must match clips on the Animation component.
        animation.CrossFade(MyAnimations[Random.Range(0, MyAnimations.Length)], 3);
    }

    float Timer;
	void Update ()
    {
        Timer += Time.deltaTime;

        if (Timer > 3)
        {
            AnimUpd();
            Timer = 0;
        }
	}
}
