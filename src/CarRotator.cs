/*
 * Spins the object about its local up axis, rotationSpeed degrees each second.
 */
using UnityEngine;
public class CarRotator : MonoBehaviour
{
    public float rotationSpeed = 30f;

    private void Update()
    {
        transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
    }
}
