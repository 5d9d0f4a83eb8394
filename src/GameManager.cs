using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the lap, the delivered resources and the score across scene loads; the first instance
/// survives and the copies that later scenes bring are destroyed.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance { get; private set; }

    public int lap = 1;
    public int resources;
    public int score;
    public int level1requirement;
    public int level2requirement;
    public int level3requirement;
    public int maxResources;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void changeScene(int scene)
    {
        SceneManager.LoadScene(scene);
    }

    public void setNewLevel()
    {
        lap++;
    }
}
