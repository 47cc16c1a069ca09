using UnityEngine;

/// <summary>
/// Spins an object about the world axes at a random speed chosen once per object.
/// </summary>
public class RandomRotate : MonoBehaviour
{
    float xAnglesPerSeconds;
    float yAnglesPerSeconds;
    float zAnglesPerSeconds;

    // Start is called before the first frame update
    void Start()
    {
        // Speeds are in degrees per second; multiplying by deltaTime keeps the spin independent of
        // frame rate.
        xAnglesPerSeconds = Random.Range(0f, 120f);
        yAnglesPerSeconds = Random.Range(0f, 60f);
        zAnglesPerSeconds = Random.Range(0f, 60f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.right, xAnglesPerSeconds * Time.deltaTime, Space.World);
        transform.Rotate(Vector3.up, yAnglesPerSeconds * Time.deltaTime, Space.World);
        transform.Rotate(Vector3.forward, zAnglesPerSeconds * Time.deltaTime, Space.World);
    }
}
