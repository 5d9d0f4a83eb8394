using UnityEngine;

/// <summary>
/// The phase-1 robot's magnet: the left mouse button pushes the MagneticObjects in the scanner's
/// zone away from the robot and the right button pulls them toward it; an InversePolarized object
/// moves the other way.
/// </summary>
public class Magnet : MonoBehaviour
{
    public float force = 400;
    private ObjectScanner scanner;

    void Start()
    {
        scanner = GetComponentInChildren<ObjectScanner>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            magnetize(1);
        }
        else if (Input.GetMouseButtonDown(1))
        {
            magnetize(-1);
        }
    }

    void magnetize(float away)
    {
        foreach (GameObject obj in scanner.GetObjectsInZone())
        {
            MagneticObject magObj = obj.GetComponent<MagneticObject>();
            if (magObj)
            {
                Vector2 direction = (obj.transform.position - transform.position).normalized;
                float sign = magObj.InversePolarized ? -away : away;
                obj.GetComponent<Rigidbody2D>().AddForce(direction * sign * force);
                magObj.pushed = true;
            }
        }
    }
}
