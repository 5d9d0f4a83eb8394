/*
 * Runs the player's turret. The vertical axis turns it within angle limits each frame, then Fire1
 * acts by mode. In bullet mode a cooldown gates single shots with random spread. In laser mode the
 * laser's particle emission and collider stay on only while Fire1 is held, and setLaserAct
 * switches between the two modes.
 */
using UnityEngine;

public class MachineGun : MonoBehaviour
{
    public float shootCd = 0.2f;
    public float dispersion = 5;
    public float apuntadoSpeed = 1;
    public float joystickRange = 0.8f;
    public float zMaxRange = 80;
    public float zMinRange = -240;

    Animator anim;

    public bool laser;
    public ParticleSystem laserPart;
    BoxCollider2D laserRig;

    public GameObject bullet;
    public GameObject shootPos;
    public AudioClip shoot;
    private float auxCd;
    private float actSpeed;


    void Start()
    {
        // The Animator is searched on this object and its children.
        anim = gameObject.GetComponentInChildren<Animator>();
        setLaser(false);
        GetComponent<AudioSource>().clip = shoot;
    }

    // Update is called once per frame
    void Update()
    {
        apuntado();
        disparo();
    }

    private void apuntado()
    {
        actSpeed = Input.GetAxis("Vertical");
        if (actSpeed > joystickRange)
        {
            // eulerAngles.z is read in 0 to 360, so a negative limit is shifted by 360. With the
            // defaults, turning up is allowed below 80 or above 108, since (360 - 240) times 0.9
            // is 108.
            if (transform.eulerAngles.z < zMaxRange || transform.eulerAngles.z > (360 + zMinRange) * 0.9f)
            {
                transform.Rotate(Vector3.forward * Time.deltaTime * actSpeed * apuntadoSpeed);
            }
        }
        if (actSpeed < -joystickRange)
        {
            // With the defaults, turning down is allowed above 120 or below 88, since 80 times 1.1
            // is 88.
            if (transform.eulerAngles.z > 360 + zMinRange || transform.eulerAngles.z < zMaxRange*1.1f)
            {
                transform.Rotate(Vector3.forward * Time.deltaTime * actSpeed * apuntadoSpeed);
            }
        }


    }
    void setLaser(bool activeLa)
    {
        var em = laserPart.emission;
        em.enabled = activeLa;
        // The laser's collider is looked up on the particle system's parent each time the laser is
        // switched.
        laserRig = laserPart.transform.parent.GetComponent<BoxCollider2D>();
        laserRig.enabled = activeLa;
    }
    public void setLaserAct(bool act)
    {
        laser = act;
        setLaser(act);
    }
    private void disparo()
    {
        if (!laser)
        {
            // The cooldown only advances in bullet mode, and a shot needs Fire1 at exactly 1.
            if (auxCd < shootCd)
            {
                auxCd += Time.deltaTime;
                anim.Play("Static");
            }
            else if (Input.GetAxis("Fire1") == 1)
            {
                GetComponent<AudioSource>().pitch = 1;
                GetComponent<AudioSource>().Play();
                Camera.main.GetComponent<ShakeCam>().shake(0.025f, 0.05f);
                anim.Play("Shoot");
                auxCd = 0;
                bullet.transform.position = shootPos.transform.position;
                bullet.transform.rotation = shootPos.transform.rotation;
                // The shot is shifted sideways by up to dispersion times 0.02 and turned up to
                // dispersion degrees either way; the default 5 gives ±0.1 units and ±5 degrees.
                bullet.transform.Translate(Vector3.up * Random.Range(-dispersion * 0.02f, dispersion * 0.02f));
                bullet.transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z + Random.Range(-dispersion, dispersion));
                Instantiate(bullet);
            }
        }
        else
        {
            if (Input.GetAxis("Fire1") == 1)
            {
                GetComponent<AudioSource>().pitch = 1.5f;
                // The sound is started only when it isn't already playing, because this branch
                // runs every frame while Fire1 is held.
                if (!GetComponent<AudioSource>().isPlaying)
                {
                    GetComponent<AudioSource>().Play();
                }
                anim.Play("Shoot");

                
                Camera.main.GetComponent<ShakeCam>().shake(0.1f, 0.1f);
                setLaser(true);
            }
            else
            {
                anim.Play("Static");
                setLaser(false);
            }
        }
    }
}
