/*
 * Spins the object about its local Y axis at rotationSpeed degrees per second, scaled by frame
 * time.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    private Transform transform;
    private Vector3 tempRotation;

    public float rotationSpeed = 10;

    void Awake()
    {
        transform = GetComponent<Transform>();
    }

    void Update()
    {
        tempRotation = transform.localEulerAngles;
        tempRotation.y += rotationSpeed * Time.deltaTime;
        transform.localEulerAngles = tempRotation;
    }
}
