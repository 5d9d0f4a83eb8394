using UnityEngine;

public class MagneticObject : MonoBehaviour
{
    public bool InversePolarized;
    /// <summary>
    /// pushed is set by the Magnet while the object is flying from a push; FollowPath and ChaseAI
    /// clear it when the object slows down.
    /// </summary>
    public bool pushed;
}
