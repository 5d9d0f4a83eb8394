/*
 * Runs a level's scrap loop. Collected scrap is held in gatheredResources until DeliverResources
 * moves it through AddResources, which updates the counter, the progress bar and the milestone
 * checks. Crossing a milestone stops random spawning and starts an alarm coroutine on the
 * EnemySpawner, using that milestone's index as the level. Update counts down timerScene and ends
 * the level on timeout or when GameManager's maxResources is reached. The result screen depends on
 * level1requirement. The static sceneManager refers to the most recent instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MySceneManager : MonoBehaviour
{
    public static MySceneManager sceneManager;
    public GameObject enemySpawner;
    protected EnemySpawner enemySp;
    public GameObject progressBar;
    public GameObject timerDisplay;
    public GameObject resourcesDisplay;
    public float timerScene = 120;
    private int deliveredResources;

    public int[] milestones;
    private bool[] achievedMilestones;
    [Tooltip("The time, in seconds, that the alarm mechanic will last")]
    public float alarmTime = 5;
    [Tooltip("The time gap, in seconds, that the enemies will take between spawns in alarm mode")]
    public float waveFrequency = 1;

    [HideInInspector]
    public int gatheredResources;//la cantidad de recursos que el jugador ha recogido

    [HideInInspector]
    public bool milestoneReached = false;

    public Text gatheredText;

    public GameObject[] milestonesGO;

    private void Awake()
    {
        if (sceneManager != null)
        {
            // This destroys the previous component only, not its GameObject.
            Destroy(sceneManager);
        }
        sceneManager = this;


        // Entries match milestones by index, and milestonesGO is indexed the same way.
        achievedMilestones = new bool[milestones.Length];


        enemySp = enemySpawner.GetComponent<EnemySpawner>();
        // Starts level 0 spawning: North side, every 5 seconds.
        enemySp.startRandomSpawn(0);

        if (gatheredText)
        {
            gatheredText.text = "Current Scrab: " + gatheredResources;
        }

        resourcesDisplay.GetComponent<Text>().text = "0";
    }

    private void Update()
    {
        timerScene = timerScene - Time.deltaTime;
        // The cast truncates, so 3.7 seconds left is shown as 3.
        int intTimer = (int)timerScene;
        timerDisplay.GetComponent<Text>().text = intTimer.ToString();
        if (timerScene <= 0 || deliveredResources >= GameManager.Instance.maxResources)
        {
            endLevel();
        }

        // GetAxis returns exactly 1 only at full input.
        if (Input.GetAxis("Cancel") == 1)
        {
            Application.Quit();
        }
    }

    private void Start()
    {
        progressBar.GetComponent<Image>().fillAmount = (float)deliveredResources / GameManager.Instance.maxResources;

    }

    public void AddResources(int resources)
    {
        // Delivered scrap is capped at maxResources; negative amounts from ReceiveHit reduce it,
        // but milestones already achieved stay achieved.
        if (deliveredResources + resources > GameManager.Instance.maxResources)
        {
            deliveredResources = GameManager.Instance.maxResources;
        }
        else
        {
            deliveredResources = deliveredResources + resources;
        }
        resourcesDisplay.GetComponent<Text>().text = deliveredResources.ToString();

        progressBar.GetComponent<Image>().fillAmount = (float)deliveredResources / GameManager.Instance.maxResources;

        print("Los resources son: " + deliveredResources);

        // Several thresholds crossed in one delivery each start their own alarm: with milestones
        // {10, 20}, going from 0 to 25 starts levels 0 and 1.
        for (int i = 0; i < milestones.Length; i++)
        {
            if (!achievedMilestones[i] && deliveredResources >= milestones[i])
            {
                achievedMilestones[i] = true;
                milestonesGO[i].SetActive(true);
                print("Milestone achieved!");
                enemySp.stopRandomSpawn();
                StartCoroutine(enemySp.AlarmSpawn(i,alarmTime, waveFrequency));
            }
        }


    }

    public void RemoveResources(int resources)
    {
        // Only the count changes; the text and progress bar keep their old values until the next
        // AddResources.
        deliveredResources = deliveredResources - resources;
        print("Los resources son: " + deliveredResources);
    }

    public void GatherResources(int resources)
    {
        gatheredResources += resources;
        Debug.Log(gatheredResources);

        if (gatheredText)
        {
            gatheredText.text = gatheredResources.ToString();
        }

    }

    public void DeliverResources()
    {
        // The whole carried amount is delivered at once and then zeroed.
        AddResources(gatheredResources);
        gatheredResources = 0;
        Debug.Log(gatheredResources);
        if (gatheredText)
        {
            gatheredText.text = gatheredResources.ToString();
        }

    }

    public void endLevel()
    {
        if (GameManager.Instance)
        {
            GameManager.Instance.resources = deliveredResources;
        }

        if (deliveredResources < GameManager.Instance.level1requirement)
        {
            GameManager.Instance.changeScene((int)Scenes.FailScreen);
        }
        else
        {
            GameManager.Instance.changeScene((int)Scenes.VictoryScreen);
        }
    }

    void invokeEnd()
    {
        GameManager.Instance.changeScene((int)Scenes.VictoryScreen);
    }

    public void ReceiveHit(GameObject target, int damage)
    {
        // Hits on the player cost carried scrap; any other target loses delivered scrap, and
        // milestones are rechecked there. A hit takes no more than is held.
        if (target.GetComponent<PlayerMovement>())
        {
            // Holding 3 scrap and taking 5 damage passes -3, which leaves 0.
            this.GatherResources(-Mathf.Min(damage, gatheredResources));
        }
        else
        {
            this.AddResources(-Mathf.Min(damage, deliveredResources));
        }
    }

    public int getLastMilestone()
    {
        // Scans from the end, so it returns the index of the highest achieved milestone, or -1 if
        // none has been reached.
        for(int i=achievedMilestones.Length-1; i>=0; i--)
        {
            if (achievedMilestones[i])
            {
                return i;
            }
        }
        return -1;
    }

    public int getGatheredResources()
    {
        return gatheredResources;
    }
   
}
