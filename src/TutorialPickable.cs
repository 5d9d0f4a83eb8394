/*
 * Each frame, finds the player and destroys this object once it is within pickUpDist. Otherwise,
 * inside attractDist, it moves toward the player at attractVel units per second.
 */
using UnityEngine;

public class TutorialPickable : MonoBehaviour
{
    [Tooltip("Distancia desde la que se atrae el objeto")]
    public float attractDist = 2f;
    [Tooltip("Velocidad a la que se atrae el objeto")]
    public float attractVel = 0.4f;
    [Tooltip("Distancia a la que se coge el objeto")]
    public float pickUpDist = 0.6f;
    [Tooltip("Valor del objeto")]
    public int value = 1;

    public GameObject player;

    // Update is called once per frame
    void Update()
    {
        player = FindObjectOfType<PlayerMovement>().gameObject;
        //Distancia euclidea
        Vector2 playerPos = player.transform.position;
        float distance = Vector2.Distance(transform.position, playerPos);

        //Recoge
        if (distance <= pickUpDist)
        {
            Destroy(this.gameObject);
            // Destroy takes effect only at the end of the frame, so the return keeps the
            // attraction step from also running.
            return;
        }
        //Atrae
        if (distance <= attractDist)
        {
            Vector2 dir = (playerPos - (Vector2)transform.position).normalized;
            transform.Translate(dir * attractVel * Time.deltaTime, Space.World);
        }


    }
}
