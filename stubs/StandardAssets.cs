// Stand-in for the standard vehicle assets: CarController turns steering, throttle and brake into
// the car's Rigidbody velocity along its forward; WheelEffects is an empty component.
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : MonoBehaviour
    {
        public float topSpeed = 40;
        public float acceleration = 10;
        public float maxTurnRate = 45;

        public float CurrentSpeed => GetComponent<Rigidbody>().velocity.magnitude;

        public void Move(float steering, float accel, float footbrake, float handbrake)
        {
            var body = GetComponent<Rigidbody>();
            float push = Mathf.Clamp(accel, 0, 1) + Mathf.Clamp(footbrake, -1, 0);
            float speed = Mathf.Clamp(Vector3.Dot(body.velocity, transform.forward) + push * acceleration * Time.deltaTime, -topSpeed / 2, topSpeed);
            var angles = transform.localEulerAngles;
            angles.y += Mathf.Clamp(steering, -1, 1) * maxTurnRate * Time.deltaTime * speed / topSpeed;
            transform.localEulerAngles = angles;
            body.velocity = transform.forward * speed;
        }
    }

    public class WheelEffects : MonoBehaviour { }
}
