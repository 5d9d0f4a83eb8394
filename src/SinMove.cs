using UnityEngine;

public class SinMove : MonoBehaviour
{
    public float intensity = 1;  // Height of the sine wave = Max Height of sine wave.
    public float speed = 1;       // Speed of the oscillation.
    private float timer = 0;    // A variable to store timer value.

    void Start()
    {

    }

    // Update the position of the transform on the vertical axis.
    void Update()
    {
        timer += Time.deltaTime;
        // Steps by the sine's derivative, so the height is intensity * sin(timer * speed).
        transform.Translate(0, Mathf.Cos(timer * speed) * intensity * speed * Time.deltaTime, 0);
    }
}
