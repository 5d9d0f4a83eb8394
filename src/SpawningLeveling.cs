using UnityEngine;

public class SpawningLeveling : MonoBehaviour
{
    /// <summary>
    /// Every phaseTime seconds, lowDownMinMax(escalado) is called on each spawner.
    /// </summary>
    public float phaseTime = 5f;
    public float escalado = 0.9f;
    public GameObject[] spawners;
    private float actualTime;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (actualTime < phaseTime)
        {
            actualTime += Time.deltaTime;
        }
        else
        {
            // Reset to 0 discards any overshoot, so periods come out slightly longer than
            // phaseTime.
            actualTime = 0;
            for (int i = 0; i < spawners.Length; i++)
            {
                // Every spawner must carry an EnemySpawn component.
                spawners[i].GetComponent<EnemySpawn>().lowDownMinMax(escalado);
            }
        }




    }
}
