/*
 * Spins the object about its Z axis by a negative angle, making _RotationsPerSecond full turns per
 * second.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {
    [SerializeField]
    [Tooltip("Rotation per second")]
    float _RotationsPerSecond = 1f;

    void Update ( ) {
        transform.Rotate(new Vector3(0f, 0f, -(_RotationsPerSecond * 360 * Time.deltaTime)));
    }
}
