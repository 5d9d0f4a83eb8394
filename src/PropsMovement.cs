using UnityEngine;

/// <summary>
/// Scrolls scenery horizontally at a constant speed and destroys it after lifeTime; speed 5 for 4 s
/// covers 20 units.
/// </summary>
public class PropsMovement : MonoBehaviour
{
    public float speed;
    public bool leftDir;
    public float lifeTime;
    private int dir;

    // Start is called before the first frame update
    void Start()
    {
        if (leftDir)
        {
            dir = -1;
        }
        else
        {
            dir = 1;
        }
        Invoke("destroyHimself", lifeTime);

    }
    void destroyHimself()
    {
        Destroy(this.gameObject);
        
    }


    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(transform.position.x + dir * (speed * Time.deltaTime), transform.position.y,transform.position.z);

    }
}
