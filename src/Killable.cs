/*
 * Reacts when this object hits something whose tag is listed in killedBy, but only while its
 * MagneticObject is marked pushed. It then plays an explosion, scatters drop prefabs in random
 * directions, asks the EnemyManager to Spawn, and destroys itself.
 */
using UnityEngine;

public class Killable : MonoBehaviour
{
    public string[] killedBy;
    public GameObject explosion;
    public GameObject dropPrefab;
    public int minDrop;
    public int maxDrop;
    public float minForce;
    public float maxForce;

    public EnemyManager mamager;
	private void OnCollisionEnter2D(Collision2D collision)
	{
        foreach (string tag in killedBy)
        {
            if (collision.gameObject.CompareTag(tag))
            {
                if (GetComponent<MagneticObject>() && GetComponent<MagneticObject>().pushed)
                {
                    if (explosion != null)
                    {
                        if (ExplotionManager.Instance())
                        {
                            ExplotionManager.Instance().explotion2();
                        }

                        GameObject explObj = Instantiate(explosion);
                        explObj.transform.position = transform.position;
                        // The effect is shown at three times its scale, with a random rotation
                        // around Z.
                        explObj.transform.localScale = new Vector3(3, 3, 3);
                        explObj.transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
                    }
                    // Dropear.
                    if (dropPrefab != null)
                    {
                        // The integer range excludes maxDrop: minDrop 1 and maxDrop 4 give 1 to 3
                        // drops, and equal values give exactly minDrop.
                        int numDrops = Random.Range(minDrop, maxDrop);
                        print("NumDrops: " + numDrops);
                        for (int i = 0; i < numDrops; ++i)
                        {
                            // The direction is drawn from a square and then normalized; a
                            // near-zero vector normalizes to zero, so that drop gets no push.
                            Vector2 dropDir = new Vector2(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f));
                            dropDir.Normalize();
                            print("DropDir: " + dropDir);
                            GameObject dropObject = Instantiate(dropPrefab, transform.position, Quaternion.identity);
                            float force = Random.Range(minForce, maxForce);
                            print("Fuerza: " + force);
                            if (dropObject.GetComponent<Rigidbody2D>())
                            {
                                dropObject.GetComponent<Rigidbody2D>().AddForce(dropDir * force);
                            }
                        }
                    }

                    // mamager has to be assigned, because a replacement enemy is requested before
                    // this object is destroyed.
                    mamager.Spawn();
                    Destroy(gameObject);
                }
            }
        }
    }
}
