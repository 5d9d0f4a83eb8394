/*
 * Drives a Rigidbody2D through waypoints taken in order from pathParent's children, and loops back
 * to the first at the end. It does this only while the object's MagneticObject is not pushed.
 * After a push it coasts, and it clears pushed once its speed falls to 0.1 or lower. In the
 * editor, gizmos draw the path as a closed loop.
 */
using UnityEngine;

public class FollowPath : MonoBehaviour
{
    public GameObject pathParent;
    public float speed;
    public float arriveRadius;

    public int pathOffset;

    private int currentPathIndex;

    private Transform[] path;
    private Rigidbody2D rb;
    private MagneticObject magObj;


    // Start is called before the first frame update
    void Start()
    {
        // pathOffset sets the starting waypoint; if it is at or past the child count, Update
        // returns every frame and the object never moves along the path.
        currentPathIndex = pathOffset;

        if (pathParent)
        {
            int num = pathParent.transform.childCount;
            path = new Transform[num];
            for (int i = 0; i < num; ++i)
            {
                path[i] = pathParent.transform.GetChild(i);
            }
        }

        rb = GetComponent<Rigidbody2D>();
        magObj = GetComponent<MagneticObject>();
    }

    // Update is called once per frame
    void Update()
    {
        // Without a MagneticObject, neither branch does anything, so the path is not followed.
        if (magObj && !magObj.pushed)
        {
            if (pathParent)
            {
                if (currentPathIndex >= path.Length)
                {
                    return;
                }

                Vector2 direction = path[currentPathIndex].position - transform.position;
                // Inside arriveRadius the index advances and velocity is left unchanged for that
                // frame.
                if (direction.magnitude > arriveRadius)
                {
                    rb.velocity = direction.normalized * speed;

                    if (GetComponent<Animator>())
                    {
                        GetComponent<Animator>().SetFloat("Horizontal", rb.velocity.x);
                        GetComponent<Animator>().SetFloat("Vertical", rb.velocity.y);
                    }
                }
                else
                {
                    ++currentPathIndex;
                    // Vuelta a empezar.
                    if (currentPathIndex >= path.Length)
                    {
                        currentPathIndex = 0;
                    }
                }
            }
        }
        else if (rb)
        {
            if (rb.velocity.magnitude <= 0.1 && magObj)
                magObj.pushed = false;
        }
    }

    void OnDrawGizmos()
    {
        if (pathParent)
        {
            int num = pathParent.transform.childCount;
            path = new Transform[num];
            for (int i = 0; i < num; ++i)
            {
                path[i] = pathParent.transform.GetChild(i);
            }
            rb = GetComponent<Rigidbody2D>();

            for (int i = 0; i < path.Length; ++i)
            {
                // The modulo closes the loop: with 3 waypoints, i = 2 draws a line back to
                // path[0].
                Gizmos.DrawLine(path[i].position, path[(i + 1) % path.Length].position);
            }
        }
    }

    public void Push()
    {
        // Applies a force opposite to the current velocity.
        rb.AddForce(-rb.velocity);
    }

}
