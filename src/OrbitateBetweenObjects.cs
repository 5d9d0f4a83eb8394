/*
 * Each frame places this object dist units from the anchor, on the line toward the target, in the
 * XY plane with z set to 0.
 */
using UnityEngine;

public class OrbitateBetweenObjects : MonoBehaviour
{

    public Transform anchor;
    public Transform target;
    public float dist;
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 vec = target.position - anchor.position;
        transform.position = (Vector2)anchor.position + vec.normalized * dist;
    }
}
