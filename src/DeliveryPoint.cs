using UnityEngine;

public class DeliveryPoint : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        // The robot delivers all the scrap it carries.
        if (collision.GetComponent<PlayerMovement>())
        {
            MySceneManager.sceneManager.DeliverResources();
        }
    }
}
