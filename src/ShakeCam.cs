using UnityEngine;

/// <summary>
/// Shakes the camera around its rest position; each shake adds its time, and the camera goes back
/// to rest when the time runs out.
/// </summary>
public class ShakeCam : MonoBehaviour
{
    private Vector3 restPosition;
    private float shakeTime;
    private float amplitude;

    void Start()
    {
        restPosition = transform.position;
    }

    void Update()
    {
        if (shakeTime > 0)
        {
            shakeTime -= Time.deltaTime;
            transform.position = restPosition + new Vector3(Random.Range(-amplitude, amplitude), Random.Range(-amplitude, amplitude), 0);
        }
        else
        {
            transform.position = restPosition;
        }
    }

    public void shake(float amp, float time)
    {
        amplitude = amp;
        shakeTime += time;
    }
}
