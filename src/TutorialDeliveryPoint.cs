/*
 * Latches a flag once a collider with PlayerMovement enters the trigger, and the flag never
 * resets.
 */
using UnityEngine;

public class TutorialDeliveryPoint : MonoBehaviour
{
    private bool delivered;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<PlayerMovement>())
        {
            delivered = true;
        }
    }

    public bool hasDelivered()
    {
        return delivered;
    }
}
