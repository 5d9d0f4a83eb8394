/*
 * An Enemy that patrols its path transforms through ChaseAI, starting at a random waypoint. Each
 * Attack call retargets it to a random waypoint or to the next one in order.
 */
using UnityEngine;

public class WalkerEnemy : Enemy
{
    [SerializeField]private Transform[] path;

    public bool randomPath;

    protected int lastTarget;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        chaseComponent = GetComponent<ChaseAI>();
        lastTarget = Random.Range(0, path.Length);
        target = path[lastTarget];
        chaseComponent.target = target;
        chaseComponent.speed = vel;
        chaseComponent.chaseOnStart = true;
    }

    protected override void Attack()
    {
        if (randomPath)
        {
            chaseComponent.target = path[Random.Range(0, path.Length)];
        }
        else
        {
            // Wraps around the path: with 4 waypoints, a lastTarget of 3 becomes 0. Random mode
            // leaves lastTarget unchanged.
            lastTarget = (lastTarget + 1) % path.Length;
            chaseComponent.target = path[lastTarget];
        }
    }
}
