using UnityEngine;

public class DisableColliader : MonoBehaviour
{
    Collider[] coliders;
    // Start is called before the first frame update
    void Start()
    {
        // Disables every collider on this object and its children once. Inactive children are
        // skipped.
        coliders = GetComponentsInChildren<Collider>();
        foreach (Collider col in coliders)
            col.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
