using UnityEngine;

/// <summary>
/// Base of the phase-1 enemies: the subclass sets its ChaseAI going, and the enemy attacks once
/// each time it reaches the ChaseAI target.
/// </summary>
public class Enemy : MonoBehaviour
{
    protected Rigidbody2D rb;
    protected ChaseAI chaseComponent;
    protected Transform target;
    public float vel;
    public int damage = 1;

    private bool atTarget;

    void Update()
    {
        bool reached = chaseComponent.Reached();
        if (reached && !atTarget)
        {
            Attack();
        }
        atTarget = reached;
    }

    protected virtual void Attack()
    {
        MySceneManager.sceneManager.ReceiveHit(target.gameObject, damage);
    }
}
