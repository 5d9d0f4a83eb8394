using UnityEngine;

/// <summary>
/// Drives the Rigidbody2D toward its target; while its MagneticObject is pushed it leaves the body
/// alone, and clears pushed once the body slows to 0.1.
/// </summary>
public class ChaseAI : MonoBehaviour
{
    public Transform target;
    public float speed;
    public bool chaseOnStart;
    public float arriveRadius = 0.5f;

    private Rigidbody2D rb;
    private MagneticObject magObj;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        magObj = GetComponent<MagneticObject>();
    }

    void Update()
    {
        if (magObj && magObj.pushed)
        {
            if (rb.velocity.magnitude <= 0.1f)
            {
                magObj.pushed = false;
            }
        }
        else if (chaseOnStart && target)
        {
            Vector2 direction = target.position - transform.position;
            rb.velocity = Reached() ? Vector2.zero : direction.normalized * speed;
        }
    }

    public bool Reached()
    {
        if (!target)
        {
            return false;
        }
        Vector2 direction = target.position - transform.position;
        return direction.magnitude <= arriveRadius;
    }
}
