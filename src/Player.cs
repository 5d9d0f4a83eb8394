/*
 * Runs the player. Start sets a weapon level from GameManager resources, and that level decides
 * which abilities Update runs. The drone and the laser each use one timer, first as a cooldown and
 * then as an on-time, with a phase field read by WeaponsGUI. Enemies that touch the player deal
 * their damage. At zero life a chain of 20 explosions runs, then the score is saved and scene 7
 * loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    private int maxLife;
    public int life=100;

    public GameObject dron;
    public float racimoCd = 10;
    public float droneCd = 25;
    public float droneTime = 10;

    public float laserCd = 30;
    public float laserTime = 10;

    public MachineGun gun;

    [HideInInspector] public float auxDrone = 25;
    [HideInInspector] public float auxLaser = 30;

    public GameObject lifeBar;

    public GameObject explosion;
    public int nivel;
    [HideInInspector] public int dronePhase = 0; //0 no usado,1 en uso, 2 volviendo
    [HideInInspector] public int laserPhase = 0; //0 no usado,1 en uso
    private int resources;
    private int explosionCount = 0;
    public AudioClip hurt;
    // Start is called before the first frame update
    void Start()
    {
        maxLife = life;
        dron.SetActive(false);

        var gm = GameManager.Instance;
        resources = gm.resources;
        // The thresholds are checked highest first, so the first one reached gives the level.
        if (resources >= gm.maxResources)
        {
            nivel = 4;
        }
        else if (resources >= gm.level3requirement)
        {
            nivel = 3;
        }
        else if (resources >= gm.level2requirement)
        {
            nivel = 2;
        }
        else if (resources >= gm.level1requirement)
        {
            nivel = 1;
        }
        else
        {
            nivel = 0;
        }

        var wg = GameObject.FindObjectOfType<WeaponsGUI>();
        // Child 0 of weapons[0] up to weapons[nivel-2] is hidden; level 4 hides three, and levels
        // 0 and 1 hide none.
        for(int i = 0; i<nivel - 1; i++)
        {
            wg.weapons[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        

    }

    // Update is called once per frame
    void Update()
    {
        // The drone needs level 3, and the laser needs level 4.
        if (nivel >= 3)
        {
            drone();

            if (nivel >= 4)
            {
                laser();
            }


        }
        if (Input.GetAxis("Cancel")==1)
        {
            Application.Quit();
        }
    }

    public void damage(int dam)
    {
        GetComponent<AudioSource>().clip = hurt;
        GetComponent<AudioSource>().Play();
        life-=dam;
        lifeBar.GetComponent<Image>().fillAmount = (float)life / maxLife;
        // The explosionCount check stops more hits during the death chain from starting a second
        // chain.
        if (life <= 0 && explosionCount == 0)
        {
            explode();
        }
    }

    void explode()
    {
        explosion.transform.position = transform.position + new Vector3(Random.Range(-1.5f,1.5f), Random.Range(-1.5f, 1.5f), 0);
        Instantiate(explosion);
        explosionCount++;
        if (explosionCount < 20)
        {
            Invoke("explode",Random.Range(0.3f, 1f));
        }
        else
        {

            GameManager.Instance.setNewLevel();
            // The score comes from a Phase2Manager on this same object.
            GameManager.Instance.score = GetComponent<Phase2Manager>().score;
            GameManager.Instance.changeScene(7);
        }
    }

    void laser()
    {
        if (auxLaser < laserCd)
        {
            auxLaser += Time.deltaTime;
        }
        else
        {
            if (Input.GetAxis("Fire4") == 1)
            {
                gun.setLaserAct(true);
                auxLaser = 0;
                laserPhase = 1;
            }
        }
        // auxLaser keeps counting while the laser is on, so after laserTime it shuts the laser off
        // and resets. The cooldown then starts from zero: with the defaults, 10 s on, then 30 s
        // before the next use.
        if (auxLaser > laserTime && laserPhase == 1)
        {
            laserPhase = 0;
            auxLaser = 0;
            gun.setLaserAct(false);
        }


    }

    void drone()
    {
        if (auxDrone < droneCd)
        {
            auxDrone += Time.deltaTime;
        }
        else
        {
            if (Input.GetAxis("Fire3") == 1) 
            {
                dron.SetActive(true);
                dron.GetComponent<Animator>().Play("Start");               
                auxDrone = 0;
                dronePhase = 1;
            }
        }

        // Phase 1 lasts droneTime, then the Back animation plays. Phase 2 ends 0.5 s later by
        // hiding the drone, and the cooldown starts again from zero.
        if(auxDrone> droneTime && dronePhase == 1)
        {
            dronePhase = 2;
            auxDrone = 0;
            dron.GetComponent<Animator>().Play("Back");
        }
        if(auxDrone > 0.5f && dronePhase == 2)
        {
            dron.SetActive(false);
            auxDrone = 0;
            dronePhase = 0;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.transform.tag == "Enemy")
        {
            // The enemy's Damage component gives the amount and then destroys it.
            damage(collision.GetComponent<Damage>().damage);
            collision.GetComponent<Damage>().destroy();

        }
    }
}
