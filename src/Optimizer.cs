/*
 * Toggles objects with tag gtag by their distance from this object, checking only steps objects
 * per frame. Start caches them once, so later-tagged objects are ignored; Update walks a cursor
 * that persists across frames and wraps.
 */
using UnityEngine;

public class Optimizer : MonoBehaviour {
    public bool on;
    /// <summary>
    /// Compared against squared distance, so a radius of 10 needs 100.
    /// </summary>
    public float sqrDist;
    public int steps;
    public string gtag;

    int x;
    GameObject[] g;
    Transform[] trg;
    Vector3 vdist;
    Transform tr;

    void Start()
    {
        tr = transform;

        g = GameObject.FindGameObjectsWithTag(gtag);
        trg = new Transform[g.Length];
        for (int i=0; i<g.Length; i++)
        {
            trg[i] = g[i].transform;
        }
        Debug.Log("<color=red>LOD OBJS = " + g.Length + "</color>");
    }

    void Update()
    {
        if (on && g != null && g.Length > 0)
        {
            for (var i = 1; i <= steps; i++)
            {
                // With 20 objects and steps 5, each object is rechecked every 4 frames.
                x++;
                if (x >= g.Length) x = 0;
                if (g[x] != null)
                {
                    vdist = trg[x].position - tr.position;
                    if (g[x].activeSelf)
                    {
                        if (vdist.sqrMagnitude >= sqrDist) g[x].SetActive(false);
                    }
                    else
                    {
                        if (vdist.sqrMagnitude <= sqrDist) g[x].SetActive(true); 
                    }              
                }
            }  
        }
    }
}
