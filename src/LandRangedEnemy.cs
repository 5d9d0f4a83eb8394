/*
 * Drives a ground enemy that walks sideways to a stop point, fires a burst of bullets there, then
 * moves its stop point further on and repeats. The walk and the burst take turns through the
 * firing flag, and fire reschedules itself with Invoke until the burst is done. A sine wobble and
 * the arm's aim toward the player run every frame in both phases. Lasers wear life down while they
 * touch it; at zero it adds its score to Phase2Manager and is removed through its Damage
 * component.
 */
using UnityEngine;

public class LandRangedEnemy : MonoBehaviour
{
    [Range(0, 20)] public float speed;

    public float destroyDelay;

    [Range(0, 20)]public int burstCount;
    [Range(1, 20)] public float movementMaxOffset;
    [Range(0, 30)] public float advanceDistance;

    [Range(0, 30)] public float cannonAltitude;

    [Range(0, 100)] public float shootForce;
    public float burstSpeed;

    public int life;

    public int score=20;

    public bool leftDir;

    public GameObject arm;
    
    public GameObject shootPos;
    public GameObject bullet;
    private GameObject auxBullet;

    [Range(0, 20)] public float oscilationSpeed;
    public float oscilationRange;

    private int shootCount;

    private bool firing;

    private Vector2 spawnPos;
    private float sinOffset;

    private float destinyX;

    private GameObject target;

    private int dir;

    public AudioClip hurt;

    // Start is called before the first frame update
    void Start()
    {
        if (leftDir)
        {
            dir = -1;
        }
        else
        {
            dir = 1;
        }


        firing = false;
        // The Inspector value is only an upper bound, replaced by a random float from 1 to it, so
        // an Inspector value of 5 puts the first stop 1 to 5 units from spawn.
        movementMaxOffset = Random.Range(1f, movementMaxOffset);
        target = GameObject.FindWithTag("Player");
        spawnPos = transform.position;
        spawnPos.x += dir * movementMaxOffset;
        destinyX = spawnPos.x;
        // The integer overload excludes its max, so the phase offset is 0, 1 or 2.
        sinOffset = Random.Range(0, 3);
    }

    // Update is called once per frame
    void Update()
    {

        // The arm's right axis points from a spot cannonAltitude above the player toward this
        // enemy, and the bullet is pushed along the muzzle's right axis.
        arm.transform.right = (transform.position - (target.transform.position + Vector3.up * cannonAltitude)).normalized;
        // The wobble runs even while firing; a larger oscilationRange makes each step smaller.
        transform.position += new Vector3(Mathf.Sin((Time.time + sinOffset) * oscilationSpeed), 0, 0) / oscilationRange;

        // Moving and the stop check happen only between bursts, so the first fire is scheduled
        // once rather than every frame.
        if (!firing)
        {
            transform.position = new Vector2(transform.position.x + dir * (speed * Time.deltaTime), transform.position.y);

            if (leftDir && transform.position.x <= destinyX)
            {
                firing = true;
                Invoke("fire", burstSpeed);
            }
            else if (!leftDir && transform.position.x >= destinyX)
            {
                firing = true;
                Invoke("fire", burstSpeed);
            }

        }

    }
    public void impact()
    {
        GetComponent<Damage>().destroy();
    }
    private void fire()
    {
        // Counts shots in the current burst; fire resets it when the burst ends.
        shootCount++;

        // The template is moved and turned to the muzzle first, so the copy made by Instantiate
        // appears there facing the same way.
        bullet.transform.position = shootPos.transform.position;
        bullet.transform.rotation = shootPos.transform.rotation;
        auxBullet = Instantiate(bullet);
        auxBullet.GetComponent<Rigidbody2D>().AddForce(auxBullet.transform.right * shootForce);

        // A burst fires burstCount shots.
        if (shootCount < burstCount)
        {
            Invoke("fire", burstSpeed);
        }
        else
        {
            firing = false;
            // The next stop moves advanceDistance further in the walk direction: with spawnPos.x
            // at 10, dir -1 and advanceDistance 4, the enemy walks on to x 6.
            spawnPos.x += dir * advanceDistance;
            destinyX = spawnPos.x;
            shootCount = 0;
        }
        
    }
    private void destroy()
    {
        Destroy(gameObject);
    }

    private void Damage(int dam)
    {
        life -= dam;

        if (life <= 0)
        {
            ExplotionManager.Instance().explotion1();
            GameObject.FindObjectOfType<Phase2Manager>().addScore(score);
            impact();
            
        }
        else
        {
            GetComponent<AudioSource>().clip = hurt;
            GetComponent<AudioSource>().Play();
        }


    }

    /// <summary>
    /// This runs on every physics step while a Laser touches the enemy, so damage grows with
    /// contact time, 1 per step.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        
        if (collision.transform.tag == "Laser")
        {
            this.Damage(1);
        }
    }

}
