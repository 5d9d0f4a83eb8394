using UnityEngine;

/// <summary>
/// Replaces killed enemies and shows, for warningTime, the warning of the side that a new enemy
/// comes from.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    [Tooltip("One warning per CardinalPoints value, in its order")]
    public GameObject[] warnings;
    public float warningTime = 2;
    private float[] warningTimers;

    void Awake()
    {
        warningTimers = new float[warnings.Length];
    }

    void Update()
    {
        for (int i = 0; i < warnings.Length; i++)
        {
            if (warningTimers[i] > 0)
            {
                warningTimers[i] -= Time.deltaTime;
                if (warningTimers[i] <= 0)
                {
                    warnings[i].SetActive(false);
                }
            }
        }
    }

    public void Spawn()
    {
        FindObjectOfType<EnemySpawner>().RandomSpawn(1);
    }

    public void StartWarning(Transform enemy)
    {
        Vector2 direction = enemy.position - transform.position;
        // Degrees clockwise from North, taken to the nearest 45-degree point.
        float angle = Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg;
        int side = (Mathf.RoundToInt(angle / 45) + 8) % 8;
        warnings[side].SetActive(true);
        warningTimers[side] = warningTime;
    }
}
