using UnityEngine;

/// <summary>
/// Plays the game's explosion and pickup sounds on its AudioSource.
/// </summary>
public class ExplotionManager : MonoBehaviour
{
    public AudioClip explotion1Clip;
    public AudioClip explotion2Clip;
    public AudioClip pickupClip;

    public static ExplotionManager Instance()
    {
        return FindObjectOfType<ExplotionManager>();
    }

    public void explotion1()
    {
        play(explotion1Clip);
    }

    public void explotion2()
    {
        play(explotion2Clip);
    }

    public void pickup()
    {
        play(pickupClip);
    }

    private void play(AudioClip clip)
    {
        GetComponent<AudioSource>().clip = clip;
        GetComponent<AudioSource>().Play();
    }
}
