/*
 * Pulls this object toward the player when it is within attractDist. Once within pickUpDist, it
 * plays the pickup effect, adds value to the scene manager's gathered scrap, and destroys itself.
 */
using UnityEngine;

public class Pickable : MonoBehaviour
{
    public GameObject player;

    [Tooltip("Distancia desde la que se atrae el objeto")]
    public float attractDist = 2.0f;
    [Tooltip("Velocidad a la que se atrae el objeto")]
    public float attractVel = 0.4f;
    [Tooltip("Distancia a la que se coge el objeto")]
    public float pickUpDist = 0.6f;
    [Tooltip("Valor del objeto")]
    public int value = 1;
    // Start is called before the first frame update
    void Start(){ }

    // Update is called once per frame
    void Update()
    {
        // The player is looked up every frame, which replaces any reference set in the inspector.
        player = FindObjectOfType<PlayerMovement>().gameObject;
        Vector2 playerPos = player.transform.position;

        float distance = Vector2.Distance(transform.position, playerPos);

        if (distance <= pickUpDist)
        {
            ExplotionManager.Instance().pickup();
            MySceneManager.sceneManager.GatherResources(value);
            Destroy(gameObject);
        }
        else if (distance <= attractDist)
        {
            Vector2 moveVec = (playerPos - (Vector2)transform.position).normalized;

            // Multiplying by deltaTime makes attractVel a speed in units per second.
            transform.Translate(moveVec * attractVel * Time.deltaTime, Space.World);


        }
    }
}
