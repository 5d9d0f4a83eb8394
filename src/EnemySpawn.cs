using UnityEngine;

/// <summary>
/// Phase-2 spawner: spawns one of its enemies at its position, then again after a random time
/// between minCoolDown and maxCoolDown.
/// </summary>
public class EnemySpawn : MonoBehaviour
{
    public GameObject[] enemies;

    public float minCoolDown;
    public float maxCoolDown;

    void Start()
    {
        spawnEnemy();
    }

    void spawnEnemy()
    {
        int n = Random.Range(0, enemies.Length);
        enemies[n].transform.position = transform.position;
        Instantiate(enemies[n]);
        Invoke("spawnEnemy", Random.Range(minCoolDown, maxCoolDown));
    }

    public void lowDownMinMax(float escalado)
    {
        minCoolDown *= escalado;
        maxCoolDown *= escalado;
    }
}
