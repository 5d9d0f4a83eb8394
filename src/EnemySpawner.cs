/*
 * Spawns enemy prefabs at spawn-point transforms grouped into four sides. Update runs a timer that
 * fires one spawn every spawnTime seconds, in the pattern spawnMode selects: any side, a fixed
 * side, every point of one side and then a new side, or nothing. Other objects change that mode
 * and interval through startRandomSpawn and stopRandomSpawn. AlarmSpawn is a coroutine that
 * repeats ControlledSpawn for a milestone level and then restarts timed spawning one level higher.
 * Every spawn goes through SpawnRandomEnemyInPoint, which instantiates a random prefab and hands
 * its transform to EnemyManager.StartWarning.
 */
using UnityEngine;
using System.Collections;

public class EnemySpawner : MonoBehaviour
{
    [Space(10)]
    [Header("SpawnPoints")]
    [Tooltip("the spawn points from which the enemies will spawn when asked for the north side")]
    [SerializeField] protected Transform[] NorthSpawnPoints;
    [Tooltip("the spawn points from which the enemies will spawn when asked for the south side")]
    [SerializeField] protected Transform[] SouthSpawnPoints;
    [Tooltip("the spawn points from which the enemies will spawn when asked for the east side")]
    [SerializeField] protected Transform[] EastSpawnPoints;
    [Tooltip("the spawn points from which the enemies will spawn when asked for the west side")]
    [SerializeField] protected Transform[] WestSpawnPoints;

    [Tooltip("0 -> total random | 1 -> side random \n 2 -> side wave | 3 -> stop spawning")]
    [Range(0, 3)]
    [SerializeField] protected int spawnMode = 3;



    [Header("Enemies")]
    [Tooltip("The prefabs of the enemies that will be spawned")]
    [SerializeField] protected GameObject[] enemyPrefabs;
    [Tooltip("The time, in seconds, between two enemies are spawned (in random mode)")]
    [SerializeField] protected float spawnTime;
    /// <summary>
    /// Seconds accumulated since the last timed spawn, compared against spawnTime in Update.
    /// </summary>
    protected float actTime;

    /// <summary>
    /// Alarm time counted in repeatTime steps by AlarmSpawn, and set back to 0 when an alarm
    /// finishes.
    /// </summary>
    protected float alarmTimer;

    /// <summary>
    /// The side used by modes 1 and 2; mode 2 picks a new one after every wave.
    /// </summary>
    protected SpawnSides sideSpawn;

    protected EnemyManager em;


    void Start()
    {
        // SpawnRandomEnemyInPoint calls into em for every enemy, so an EnemyManager has to exist
        // in the scene.
        em = FindObjectOfType<EnemyManager>();
        if(spawnMode != 0)
        {
            // Integer Random.Range excludes its upper bound, so this picks one of the first four
            // SpawnSides values.
            sideSpawn = (SpawnSides)Random.Range(0, 4);
            print(sideSpawn);
        }
    }

    void Update()
    {
        actTime += Time.deltaTime;
        if (actTime >= spawnTime)
        {
            // Resetting to 0 instead of subtracting drops the overshoot: with spawnTime 2, a frame
            // that reaches 2.03 loses the 0.03. Mode 3 still resets the timer each period without
            // spawning.
            actTime = 0;
            print("Hago spawn de enemigo");
            switch (spawnMode)
            {
                case 0:
                    RandomSpawn(1);
                    break;
                case 1:
                    RandomSidedSpawn(1, sideSpawn);
                    break;
                case 2:
                    SidedSpawn(1, sideSpawn);
                    // The new side is rolled independently, so the next wave can land on the same
                    // side again.
                    sideSpawn = (SpawnSides)Random.Range(0, 4);
                    break;
                case 3:

                    break;
            }
           
        }
    }

    /// <summary>
    /// Does random spawns in random spawn points. 
    /// </summary>
    /// <param name="numEnemies">Number of enemies to spawn</param>
    public void RandomSpawn(int numEnemies)
    {
        int spPoint;
        for (int i = 0; i < numEnemies; i++)
        {
            spPoint = -1;
            switch (Random.Range(0, 4))
            {
                case 0: //North
                    if (NorthSpawnPoints.Length == 0)
                    {
                        // continue moves on to the next loop iteration without rerolling, so an
                        // empty side costs one enemy: with numEnemies 3 and north rolled once
                        // while empty, only 2 appear.
                        continue; 
                    }
                    else
                    {
                        spPoint = Random.Range(0, NorthSpawnPoints.Length);
                        SpawnRandomEnemyInPoint(SpawnSides.North, spPoint);
                    }

                    break;
                case 1: //East

                    if (EastSpawnPoints.Length == 0)
                    {
                        continue;
                        
                    }
                    else
                    {
                        spPoint = Random.Range(0, EastSpawnPoints.Length);
                        SpawnRandomEnemyInPoint(SpawnSides.East, spPoint);
                    }
                    break;
                case 2: //South

                    if (SouthSpawnPoints.Length == 0)
                    {
                        continue;                        
                    }
                    else
                    {
                        spPoint = Random.Range(0, SouthSpawnPoints.Length);
                        SpawnRandomEnemyInPoint(SpawnSides.South, spPoint);
                    }
                    break;
                case 3: //West

                    if (WestSpawnPoints.Length == 0)
                    {
                        continue;
                    }
                    else
                    {
                        spPoint = Random.Range(0, WestSpawnPoints.Length);
                        SpawnRandomEnemyInPoint(SpawnSides.West, spPoint);
                    }
                    break;
            }



        }
    }
    /// <summary>
    /// Spawns in a spcifiec side, at random points in that side. 
    /// </summary>
    /// <param name="numEnemies">the number of enemies to spawn</param>
    /// <param name="sd">side in which to spawn the enemies</param>
    public void RandomSidedSpawn(int numEnemies,SpawnSides sd)
    {
        int spPoint;
        for (int i = 0; i < numEnemies; i++)
        {
            spPoint = 0;
            // If the chosen side has no points, that iteration spawns nothing.
            Transform[] sArr = getSpawnPointArray(sd);
            if (sArr.Length != 0)
            {
                spPoint = Random.Range(0, sArr.Length);
                SpawnRandomEnemyInPoint(sd, spPoint);
            }
            
        }

    }

    
    /// <summary>
    /// Spawns in a specific side. At all the available points in that side.
    /// </summary>
    /// <param name="numEnemies">the number of enemies to spawn</param>
    /// <param name="sd">side in which to spawn the enemies</param>
    public void SidedSpawn(int numEnemies, SpawnSides sd)
    {
        
        for (int i = 0; i < numEnemies; i++)
        {
            // numEnemies counts waves, and each wave puts one enemy on every point of the side: 1
            // wave on a 3-point side gives 3 enemies.
            for (int j = 0; j < getSpawnPointArray(sd).Length; j++)
            {
                SpawnRandomEnemyInPoint(sd, j);
            }
            
        }
    }

    /// <summary>
    /// Each iteration spawns one enemy at every point of all four sides, in the order North, East,
    /// South, West.
    /// </summary>
    public void GlobalSpawn(int numEnemies)
    {
        for (int i = 0; i < numEnemies; i++)
        {
            for (int j = 0; j < NorthSpawnPoints.Length; j++)
            {
                SpawnRandomEnemyInPoint(SpawnSides.North, j);

            }
            for (int j = 0; j < EastSpawnPoints.Length; j++)
            {
                SpawnRandomEnemyInPoint(SpawnSides.East, j);

            }
            for (int j = 0; j < SouthSpawnPoints.Length; j++)
            {
                SpawnRandomEnemyInPoint(SpawnSides.South, j);

            }
            for (int j = 0; j < WestSpawnPoints.Length; j++)
            {
                SpawnRandomEnemyInPoint(SpawnSides.West, j);

            }

        }
    }

    #region SpawnModes
    
    /// <summary>
    /// Spawns enemies from the total spwn range combining the different levels. 
    /// </summary>
    /// <param name="level">level which must be spawn controlled</param>
    /// <param name="maxTime">how long the alarm must last</param>
    /// <param name="repeatTime">time between spawn repeating</param>
    /// <returns></returns>
    public IEnumerator AlarmSpawn(int level,float maxTime, float repeatTime)
    {
        
       
        // With maxTime 5 and repeatTime 1, waves fire at alarmTimer 0, 1, 2, 3, 4 and 5, which
        // makes six waves, each followed by a one-second wait.
        while (alarmTimer <= maxTime)
        {
            ControlledSpawn(level);
            alarmTimer += repeatTime;
            yield return new WaitForSeconds(repeatTime);
        }
        alarmTimer = 0;
        // Timed spawning resumes one level up; from level 2 onward this reaches startRandomSpawn's
        // default branch.
        startRandomSpawn(level + 1);

    }

    protected void ControlledSpawn(int level)
    {
        // Levels above 2 match no case, so the alarm still waits out its full duration but spawns
        // nothing.
        switch (level)
        {
            case 0: //HAY QUE SPAWNEAR ENEMIGOS EN NORTH
                SidedSpawn(1, SpawnSides.North);
                break;
            case 1: //hay que spawnear enemigos en north y en south
                SidedSpawn(1, SpawnSides.North);
                SidedSpawn(1, SpawnSides.South);
                break;
            case 2:
                GlobalSpawn(1);
                break;
        }
    }
    #endregion spawnmodes
    public Transform[] getSpawnPointArray(SpawnSides sd)
    {
        if(sd == SpawnSides.North)
        {
            return NorthSpawnPoints;
        }
        else if (sd == SpawnSides.South)
        {
            return SouthSpawnPoints;
        }
        else if (sd == SpawnSides.East)
        {
            return EastSpawnPoints;
        }
        else 
        {
            return WestSpawnPoints;
        }
    }

   
    public void stopRandomSpawn()
    {
        // This stops only the timed spawns in Update; a running AlarmSpawn keeps spawning its
        // waves.
        spawnMode = 3;
    }


    public void startRandomSpawn(int level)
    {
        // Level 0 spawns at random points on the North side every 5 s; levels 1 and 2 switch to
        // fully random spawning every 3 s and 2 s.
        switch (level)
        {
            case 0:
                spawnMode = 1;
                spawnTime = 5;
                sideSpawn = SpawnSides.North;
                break;
            case 1:
                spawnMode = 0;
                spawnTime = 3;
                break;
            case 2:
                spawnMode = 0;
                spawnTime = 2;
                break;
            default:
                spawnMode = 0;
                // Each call above level 2 cuts the current interval by 10%: 2 becomes 1.8, then
                // 1.62.
                spawnTime *= 0.9f;
                break;
        }
    }
    protected void SpawnRandomEnemyInPoint(SpawnSides sd,int index)
    {
       GameObject enemy = getRandomEnemy();

        // index has to fall within this side's array; every caller derives it from that same
        // array's Length.
        enemy.transform.position = getSpawnPointArray(sd)[index].transform.position;

        em.StartWarning(enemy.transform);
       
    }

    protected GameObject getRandomEnemy()
    {
        // With no prefabs this throws, which aborts the spawn; otherwise integer Random.Range
        // picks any index from 0 to Length-1.
        if (enemyPrefabs.Length != 0)
        {
            int index = Random.Range(0, enemyPrefabs.Length);
            return Instantiate(enemyPrefabs[index]);

        }else throw new System.Exception("There were no enemy prefabs from which spawn");


    }

  
}
