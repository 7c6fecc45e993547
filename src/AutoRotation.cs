using UnityEngine;

/// <summary>
/// Spins the object 50 degrees per second, independent of frame rate.
/// </summary>
public class AutoRotation : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(Vector3.back * Time.deltaTime * 50);
    }
}
