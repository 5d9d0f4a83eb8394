/*
 * Makes an Enemy chase the scene's DeliveryPoint from the start, handing its speed and that target
 * to its ChaseAI component.
 */
using UnityEngine;

public class EnemyTest : Enemy
{
    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        chaseComponent = GetComponent<ChaseAI>();
        target = FindObjectOfType<DeliveryPoint>().transform;
        chaseComponent.target = target;
        chaseComponent.speed = vel;
        chaseComponent.chaseOnStart = true;
    }
}
