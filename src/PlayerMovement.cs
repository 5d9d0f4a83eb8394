/*
 * Each frame, reads two pairs of input axes with a 0.3 dead zone and drives the Rigidbody2D at the
 * constant speed vel in the chosen direction. While the player moves, it also passes the raw axis
 * values and a walking flag to the Animator found under the child named "Player"; Start must run
 * first so that rb and animator are set.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [SerializeField]
    protected float vel;
    private float lastVelX;
    private float lastVelY;
    protected Rigidbody2D rb;
    Animator animator;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = transform.Find("Player").GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        //Container
        float velX = Mathf.Abs(Input.GetAxis("HorizontalPhase1")) >= 0.3f ? Input.GetAxis("HorizontalPhase1") : 0;
        float velY = Mathf.Abs(Input.GetAxis("VerticalPhase1")) >= 0.3f ? Input.GetAxis("VerticalPhase1") : 0;

        //Joystick
        velX = Mathf.Abs(Input.GetAxis("Horizontal")) >= Mathf.Abs(velX) + 0.3f ? Input.GetAxis("Horizontal") : velX;
        // The second axis pair replaces the first only when its magnitude is at least 0.3 above
        // it. For example, with the first axis at 0.5, a second axis of 0.7 keeps 0.5, while 0.9
        // takes over.
        velY = Mathf.Abs(Input.GetAxis("Vertical")) >= Mathf.Abs(velY) + 0.3f ? Input.GetAxis("Vertical") : velY;

        //X
        if (velX != 0)
        {
            lastVelX = velX;
        }

        //Y
        if (velY != 0)
        {
            lastVelY = velY;
        }
        if (lastVelY > lastVelX)
        {
            lastVelX = 0;
        }
        else
        {
            lastVelY = 0;
        }

        if (animator != null)
        {
            if (velX != 0 || velY != 0)
            {
                animator.SetFloat("Horizontal", velX);
                animator.SetFloat("Vertical", velY);
                animator.SetBool("Walking", true);
            }
            else
            {
                animator.SetBool("Walking", false);
            }
        }
        // Normalizing gives partial-stick and diagonal input the same speed vel, and zero input
        // stays zero, which stops the body.
        rb.velocity = new Vector2(velX, velY).normalized * vel;
    }

    public void ResetMovement()
    {
        rb.velocity = Vector2.zero;
    }
}
