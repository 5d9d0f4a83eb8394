using UnityEngine;

public class MagneticObject : MonoBehaviour
{
    /// <summary>
    /// pushed is set elsewhere while the object is flying from a push; FollowPath clears it when
    /// the object slows down.
    /// </summary>
    public bool InversePolarized;
    public bool pushed;
}
