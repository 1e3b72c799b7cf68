/*
 * A lazily found singleton holding ExplodeFX, which GameScene sets to an inactive prefab with a
 * two-second DeleteByTimer.
 */
using UnityEngine;

public class SpecialEffects : MonoBehaviour
{
    static SpecialEffects _instance;
    public static SpecialEffects Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SpecialEffects>();
            }
            return _instance;
        }
    }

    public GameObject ExplodeFX;
}
