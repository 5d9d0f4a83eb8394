/*
 * Drives a spinning cluster shell that splits after explodeTime into numRacimo copies. Each copy
 * keeps the shell's velocity plus a sideways push. A particle effect then marks the split and the
 * shell is destroyed. If it hits an Enemy first, it sends the damage by message and is destroyed.
 */
using UnityEngine;

public class Racimo : MonoBehaviour
{
    public float rotationSpeed = 1.0f;
    public float explodeTime = 1.0f;
    private float auxExpl;
    public float expansion = 20;
    public int numRacimo = 3;

    public GameObject racimo;
    private GameObject auxObj;

    public GameObject particleChange;
    public GameObject explosion;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.forward * Time.deltaTime * rotationSpeed);
        if (auxExpl < explodeTime)
        {
            auxExpl += Time.deltaTime;
        }
        else
        {
            for(int i = 0; i < numRacimo; i++)
            {
                // The camera shake is called once per piece.
                Camera.main.GetComponent<ShakeCam>().shake(0.1f, 0.05f);
                racimo.transform.position = transform.position;
                auxObj = Instantiate(racimo);
                var rg = auxObj.GetComponent<Rigidbody2D>();
                rg.velocity = GetComponent<Rigidbody2D>().velocity;
                // The pushes are spaced evenly and centred on zero. With expansion 20 and 3 pieces
                // they are -40, 0 and 40.
                rg.AddForce(Vector3.right * (-expansion*(numRacimo-1)+expansion*i*2));
            }
            particleChange.transform.position = transform.position;
            Instantiate(particleChange);

            Destroy(this.gameObject);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.transform.tag == "Enemy")
        {
            // SendMessage calls any method named Damage on the enemy's components, such as
            // LandRangedEnemy's private Damage(int).
            collision.gameObject.SendMessage("Damage", GetComponent<Damage>().damage);
            // The explosion is optional; without it the shell is removed with no effect.
            if(explosion != null)
            {
                ExplotionManager.Instance().explotion2();
                explosion.transform.position = transform.position;
                explosion.transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
                Instantiate(explosion);
            }
            Destroy(this.gameObject);
        }
    }



}
