using UnityEngine;

/// <summary>
/// The damage that this object deals when it hits.
/// </summary>
public class Damage : MonoBehaviour
{
    public int damage = 10;

    public void destroy()
    {
        Destroy(gameObject);
    }
}
