/*
 * Picks a spawn pattern by list size. One prop spawns at a fixed interval, two take turns, and
 * three are drawn at random with a random interval. Any other count spawns nothing. Each method
 * schedules itself again with Invoke.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnProps : MonoBehaviour
{
    public List<GameObject> props;

    public float minCoolDown;
    public float maxCoolDown;

    private bool auxbool;
    // Start is called before the first frame update
    void Start()
    {
        if (props.Count == 1)
        {
            spawnRoadLines();
        }
        else if (props.Count == 2)
        {
            spawnSideLines();
        }
        else if (props.Count == 3)
        {
            spawnBuildings();
        }

    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void spawnRoadLines()
    {
        // The template is moved to the spawner first so the copy appears there.
        props[0].transform.position = transform.position;
        Instantiate(props[0]);
        Invoke("spawnRoadLines", minCoolDown);
    }
    void spawnSideLines()
    {
        // The flag flips before it is read, so the first call spawns props[1].
        auxbool = !auxbool;
        int n;
        if (auxbool)
        {
            n = 1;
        }
        else
        {
            n = 0;
        }
        props[n].transform.position = transform.position;
        Instantiate(props[n]);
        Invoke("spawnSideLines", minCoolDown);
    }
    void spawnBuildings()
    {
        // The integer overload excludes 3, so only indices 0 to 2 are drawn.
        int n = Random.Range(0, 3);
        props[n].transform.position = transform.position;
        Instantiate(props[n]);
        Invoke("spawnBuildings", Random.Range(minCoolDown, maxCoolDown));
    }
}
